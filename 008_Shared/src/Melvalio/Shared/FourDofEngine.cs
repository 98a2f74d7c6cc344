using System;
namespace Melvalio.Shared
{
    /// <summary>
    /// All members are static. The only static fields are the version string and the
    /// standard-atmosphere tables at the end, and nothing here writes them, so every piece of
    /// per-run state lives in the objects each analysis creates and passes down.
    /// </summary>
    public static class FourDofEngine
    {
        #region HTE_Analysis

        /// <summary>
        /// Produces the range table in HTE_Outputs for one set of inputs. After validation and
        /// initialization it runs FourMainFP four times on the same state: a level shot to the zero
        /// range to get the zero angle, a shot at that angle to get the reference height, a
        /// full-range shot at the zero angle plus the shooting angle, and the same shot with every
        /// wind level set to zero. Returns a failing validation or initialization status,
        /// HTE_ZeroRangeQE for too steep a zero angle, HTE_WarnZeroRangeQE when the default height
        /// search finds no crossing, or HTE_Valid.
        /// </summary>
        public static HTE_Status HTE_Analysis(HTE_UserInputParams HTE_Inputs,
            HTE_ProjParams HTE_ProjInputs,
            HTE_OutputRows HTE_Outputs)
        {
            HTE_Status HTE_Error;
            // Several of these locals are reused for unrelated quantities as the method goes on:
            // YCoord holds the zero range in yards, then each row's drift, then SI ranges in
            // centimetres; XCoord holds sight height in inches, then English ranges in inches,
            // then SI drift in metres.
            float XCoord, YCoord, ZCoord, XF, YF, SLT;
            float DeltaX = 0.0F;
            float DeltaZ = 0.0F;
            float AltitudeCoord;
            float StdZCoord, JumpCoord;
            int index;
            float Trajectory, PriorTrajectory;
            // DefaultFlag keeps MISC.SPRT while the DEFAULT zero option forces a 1 m output
            // spacing for the height search.
            float DefaultFlag = 0.0F;
            float QEValue = 0.0F;
            float TargetCoord = 0.0F;
            float TrajCoord = 0.0F;
            /*
                  Main Flow of the Melvalio Ballistic Software
            */
            if (HTE_Inputs.ZeroAngleIterOption == (int)HTE_ZeroAngleIterOption.APPLY)
            {
                // Iteration mode is handled entirely by the other analysis, which validates and
                // converts the inputs itself, so returning here means HTE_CheckMelvalioData runs
                // only once on this input object.
                HTE_Error = HTE_ZeroAngleIterationOptionAnalysis(HTE_Inputs,
                               HTE_ProjInputs,
                               HTE_Outputs);
                return HTE_Error;
            }
            // Fresh state objects for this call. Every routine below gets these same instances, so
            // settings and results carry from one FourMainFP run to the next unless they are
            // explicitly reset.
            PHY PHY = new PHY();
            INIT INIT = new INIT();
            MISC MISC = new MISC();
            DERIV DERIV = new DERIV();
            COEFF COEFF = new COEFF();
            ROCKET ROCKET = new ROCKET();
            ATMOS ATMOS = new ATMOS();
            THEAC THEAC = new THEAC();
            EARTHPARAM EARTHPARAM = new EARTHPARAM();
            SSET4 SSET4 = new SSET4();
            OLDNOW4 OLDNOW4 = new OLDNOW4();
            OUT4D OUT4D = new OUT4D();
            RESULTS RESULTS = new RESULTS();

            HTE_Error = HTE_Status.HTE_Valid;

            // Validation also converts the inputs in place to metres, radians, metres per second,
            // millibars and degrees Celsius and decrements both unit options, so it must run
            // exactly once per input object and before HTE_Initialize, which reads the converted
            // values.
            HTE_Error = HTE_CheckMelvalioData(HTE_Inputs,
                                               HTE_ProjInputs);
            if (HTE_Error != HTE_Status.HTE_Valid)
            {
                return HTE_Error;
            }
            // Loads projectile, launch, Earth, coefficient and atmosphere settings into the state
            // objects; a status other than valid is returned unchanged.
            HTE_Error = HTE_Initialize(HTE_Inputs,
                                              HTE_ProjInputs,
                                              PHY,
                                              INIT,
                                              MISC,
                                              EARTHPARAM,
                                              ROCKET,
                                              DERIV,
                                              COEFF,
                                              THEAC,
                                              ATMOS,
                                              RESULTS);
            if (HTE_Error != HTE_Status.HTE_Valid)
            {
                return HTE_Error;
            }
            
            // Raises the launch point 5 ft (1.524 m) above the altitude HTE_Initialize set. The
            // DEFAULT height search below removes the same 60 inches from each row, and its
            // fallback height uses the same 5 ft.
            INIT.ZI = INIT.ZI + (5.0F * 0.3048F);
            // A level bore for the first run, so the angle measured at the zero range comes from
            // gravity and drag alone.
            INIT.GAMI = 0.0F;

            // The first run stops once the slant range passes the zero range, already in metres
            // after validation.
            MISC.SFINAL = HTE_Inputs.ZeroRange;

            // The last row this run leaves in TrajResData is the interpolated state at the zero
            // range.
            HTE_Error = FourMainFP(HTE_Inputs,
                                        HTE_ProjInputs,
                                        HTE_Outputs,
                                        DERIV,
                                        ROCKET,
                                        MISC,
                                        INIT,
                                        PHY,
                                        OUT4D,
                                        ATMOS,
                                        OLDNOW4,
                                        SSET4,
                                        COEFF,
                                        EARTHPARAM,
                                        RESULTS);

            // Column 13 of a row is the launch elevation minus the line-of-sight elevation to that
            // point, in radians (see WritePlo4), so this is how far the path has fallen below the
            // level launch line at the zero range, in milliradians.
            Trajectory = RESULTS.TrajResData[RESULTS.ICT_TrajResData, 13] * 1000.0F;

            // Sight height in inches; validation already turned the input into metres.
            XCoord = HTE_Inputs.SightHeight * 39.37008F;

            // Zero range in yards: metres times 39.37008 inches per metre, divided by 36 inches
            // per yard.
            YCoord = HTE_Inputs.ZeroRange * 39.37008F / 36.0F;

            // Adds the angle the sight height subtends at the zero range to the drop angle, both
            // in milliradians, and multiplies by the two constants, whose ratio is close to
            // 1/1000, so QEValue is then used as a launch angle in radians. Example: a 1.5 in
            // sight over 100 yd gives 1.5 / 36 / 100 * 1000 = 0.4167 mrad; with a drop angle of
            // 1.0 mrad the sum 1.4167 becomes about 0.001416 rad.
            QEValue = (Trajectory + XCoord / 36.0F / YCoord * 1000) *
                                              1.0183381F / 1018.5916F;

            // INPUT keeps the zero angle computed from this run and saves it; DEFAULT discards it
            // and uses the saved QEatZeroRange instead.
            if (HTE_Inputs.ZeroRangeOption == (int)HTE_ZeroRangeOption.INPUT)
            {

                // 57.29578 turns radians into degrees. A zero angle above 2 degrees ends the
                // analysis with HTE_ZeroRangeQE and no output rows.
                if (QEValue * 57.29578F > 2)
                {
                    HTE_Error = HTE_Status.HTE_ZeroRangeQE;
                    return HTE_Error;
                }
                // Written back into the caller's inputs, so the computed angle is visible after
                // the call in the same field the DEFAULT option reads.
                HTE_Inputs.QEatZeroRange = QEValue;

            }

            // DEFAULT trusts the stored angle, which validation already limited to 2 degrees.
            if (HTE_Inputs.ZeroRangeOption == (int)HTE_ZeroRangeOption.DEFAULT)
            {
                QEValue = HTE_Inputs.QEatZeroRange;

            }

            // For DEFAULT the second run goes out to 3500 m with a row every metre, so the search
            // below can find where the path crosses the launch altitude; the normal spacing waits
            // in DefaultFlag and is put back after the search.
            if (HTE_Inputs.ZeroRangeOption == (int)HTE_ZeroRangeOption.DEFAULT)
            {
                MISC.SFINAL = 3500.0F;

                DefaultFlag = MISC.SPRT;
                // SPRT and SPLO are set together because FourMainFP uses SPLO for written rows and
                // SPRT for its print stations.
                MISC.SPRT = 1;
                MISC.SPLO = MISC.SPRT;
            }

            // Inc4D replaces INIT.GAMI with the jump-corrected angle during every run, so the
            // launch angle is set again before each FourMainFP call.
            INIT.GAMI = QEValue;
            // Lowers the launch point by the sight height, leaving it at the altitude plus 5 ft
            // minus the sight height for this and all later runs.
            INIT.ZI = INIT.ZI - HTE_Inputs.SightHeight;

            // Second run at the zero angle. Without the DEFAULT option it still stops at the zero
            // range, so its last row gives the height reached there.
            HTE_Error = FourMainFP(HTE_Inputs,
                                        HTE_ProjInputs,
                                        HTE_Outputs,
                                        DERIV,
                                        ROCKET,
                                        MISC,
                                        INIT,
                                        PHY,
                                        OUT4D,
                                        ATMOS,
                                        OLDNOW4,
                                        SSET4,
                                        COEFF,
                                        EARTHPARAM,
                                        RESULTS);


            // Height in metres of the last row. Heights in the table are later measured from this
            // value unless the DEFAULT search replaces it.
            ZCoord = RESULTS.TrajResData[RESULTS.ICT_TrajResData, 4];

            // DEFAULT looks for where the descending path meets the launch altitude instead of
            // using the height at the zero range.
            if (HTE_Inputs.ZeroRangeOption == (int)HTE_ZeroRangeOption.DEFAULT)
            {
                // Launch altitude in inches, scaled by 0.9999999 before it is compared with row
                // heights.
                AltitudeCoord = HTE_Inputs.Altitude * 39.37008F * 0.9999999F;
                // Stays 0 unless some pair of rows brackets the altitude.
                index = 0;

                // Walks consecutive row pairs i and i + 1, so at least two rows are needed for any
                // match.
                for (int i = 1; i <= RESULTS.ICT_TrajResData - 1; i++)
                {
                    // Row heights in inches with 60 inches, the 5 ft launch raise, taken off,
                    // which puts them on the same basis as AltitudeCoord.
                    StdZCoord = RESULTS.TrajResData[i, 4] * 39.37008F - 60.0F;
                    JumpCoord = RESULTS.TrajResData[i + 1, 4] * 39.37008F - 60.0F;

                    // Matches a pair where the height goes from at or above the altitude to at or
                    // below it, a descending crossing. The loop does not break, so when several
                    // pairs match the last crossing along the path is kept.
                    if (StdZCoord >= AltitudeCoord && JumpCoord <= AltitudeCoord)
                    {
                        // Fraction of the way from row i + 1 back toward row i where the altitude
                        // is met. Example: heights 12 and 8 inches with the altitude at 10 give
                        // (10 - 8) / (12 - 8) = 0.5, halfway between the rows.
                        TargetCoord = (AltitudeCoord - JumpCoord) /
                                        (StdZCoord - JumpCoord);
                        // Columns 2, 3, 4 and 5 of a row are downrange, crossrange, height and
                        // slant range in metres; each is interpolated with the same fraction.
                        XF = RESULTS.TrajResData[i + 1, 2] + TargetCoord *
                             (RESULTS.TrajResData[i, 2] - RESULTS.TrajResData[i + 1, 2]);
                        YF = RESULTS.TrajResData[i + 1, 3] + TargetCoord *
                             (RESULTS.TrajResData[i, 3] - RESULTS.TrajResData[i + 1, 3]);
                        ZCoord = RESULTS.TrajResData[i + 1, 4] + TargetCoord *
                                 (RESULTS.TrajResData[i, 4] - RESULTS.TrajResData[i + 1, 4]);
                        SLT = RESULTS.TrajResData[i + 1, 5] + TargetCoord *
                              (RESULTS.TrajResData[i, 5] - RESULTS.TrajResData[i + 1, 5]);

                        // With Coriolis enabled this returns the Earth-curvature height correction
                        // for the crossing point in DeltaZ; otherwise DeltaZ comes back as zero.
                        AdjImpct(XF,
                                 YF,
                                 SLT,
                                 ref DeltaX,
                                 ref DeltaZ,
                                 INIT,
                                 EARTHPARAM,
                                 MISC);

                        // index = 1 records that at least one crossing was found.
                        ZCoord = ZCoord + DeltaZ;
                        index = 1;
                    }

                }

                // Restores the normal output spacing before the full-range runs.
                MISC.SPRT = DefaultFlag;
                MISC.SPLO = MISC.SPRT;

                // No crossing: the status becomes the warning HTE_WarnZeroRangeQE and the
                // reference height falls back to the altitude plus 5 ft, but the method continues
                // and still fills the table.
                if (index == 0)
                {
                    HTE_Error = HTE_Status.HTE_WarnZeroRangeQE;
                    ZCoord = 5.0F * 0.3048F + HTE_Inputs.Altitude;
                }

            }
            // Stops without output rows whenever the zero angle exceeds 2 degrees, returning
            // whatever status is held at this point.
            if (QEValue * 57.29578F > 2)
            {
                return HTE_Error;
            }

            // Third run: zero angle plus shooting angle (radians after validation), from the
            // lowered launch point out to the maximum range.
            INIT.GAMI = QEValue + HTE_Inputs.ShootingAngle;

            MISC.SFINAL = HTE_Inputs.MaximumRange;

            // The status of this run is not checked.
            FourMainFP(HTE_Inputs,
                                        HTE_ProjInputs,
                                        HTE_Outputs,
                                        DERIV,
                                        ROCKET,
                                        MISC,
                                        INIT,
                                        PHY,
                                        OUT4D,
                                        ATMOS,
                                        OLDNOW4,
                                        SSET4,
                                        COEFF,
                                        EARTHPARAM,
                                        RESULTS);

            // Rebuilds the output count from zero and fills one MelvalioResults entry per
            // trajectory row from row 2 on, so entry k comes from row k + 1. Row 1 is the state
            // written before integration starts and row 2 is the first station at slant 0, so
            // entry 1 is the muzzle.
            HTE_Outputs.ICT_MelvalioResults = 0;
            // Minutes of angle per milliradian; every MOA field is the matching milliradian value
            // times this factor.
            float ScopeAdj = 3.438F;
            for (index = 2; index <= RESULTS.ICT_TrajResData; index++)
            {
                HTE_Outputs.ICT_MelvalioResults = HTE_Outputs.ICT_MelvalioResults + 1;

                // Column 5 slant range is in metres; 1.0936133 yards per metre.
                if (HTE_Inputs.RangeUnitsOption == (int)HTE_RangeUnitsOption.Yards)
                {
                    HTE_Outputs.MelvalioResults[HTE_Outputs.ICT_MelvalioResults].
                    Range = RESULTS.TrajResData[index, 5] * 1.0936133F;
                }
                else
                {
                    HTE_Outputs.MelvalioResults[HTE_Outputs.ICT_MelvalioResults].Range =
                    RESULTS.TrajResData[index, 5];
                }
                if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.English)
                {
                    // English units: metres per second to feet per second, and the column 12
                    // kinetic energy from joules to foot-pounds.
                    HTE_Outputs.MelvalioResults[HTE_Outputs.ICT_MelvalioResults].Velocity =
                    RESULTS.TrajResData[index, 6] * 3.28084F;

                    HTE_Outputs.MelvalioResults[HTE_Outputs.ICT_MelvalioResults].Energy =
                    RESULTS.TrajResData[index, 12] * 0.7375621F;

                    // Absolute height in inches for now; the next loop turns it into a height
                    // relative to the reference height.
                    HTE_Outputs.
                    MelvalioResults[HTE_Outputs.ICT_MelvalioResults].Trajectory =
                    RESULTS.TrajResData[index, 4] * 39.37008F;

                    // Provisional come-up from the column 13 angle; ReCalcDrop replaces it once
                    // the relative height is known.
                    HTE_Outputs.
                    MelvalioResults[HTE_Outputs.ICT_MelvalioResults].ComeUpMOA =
                    RESULTS.TrajResData[index, 13] * 1000.0F * ScopeAdj;
                    HTE_Outputs.
                    MelvalioResults[HTE_Outputs.ICT_MelvalioResults].ComeUpMrads =
                    RESULTS.TrajResData[index, 13] * 1000.0F;

                    // Sideways offset at this row from its horizontal distance and the column 14
                    // angle, in metres, written into YCoord.
                    ComputeDrift(RESULTS.TrajResData[index, 2],
                                 RESULTS.TrajResData[index, 3],
                                 RESULTS.TrajResData[index, 14],
                                 ref YCoord);

                    // Wind drift and spin drift both get the total drift here; the windless run
                    // below separates them.
                    HTE_Outputs.
                    MelvalioResults[HTE_Outputs.ICT_MelvalioResults].WindDrift =
                    YCoord * 39.37008F;

                    // Column 14 is the line-of-sight azimuth minus the launch azimuth, in radians;
                    // these angle fields are replaced by ReCalcDrift after the windless run.
                    HTE_Outputs.
                    MelvalioResults[HTE_Outputs.ICT_MelvalioResults].WindDriftMOA =
                    RESULTS.TrajResData[index, 14] * 1000.0F * ScopeAdj;

                    HTE_Outputs.
                    MelvalioResults[HTE_Outputs.ICT_MelvalioResults].WindDriftMrads =
                    RESULTS.TrajResData[index, 14] * 1000.0F;

                    HTE_Outputs.
                    MelvalioResults[HTE_Outputs.ICT_MelvalioResults].SpinDrift =
                    YCoord * 39.37008F;

                    HTE_Outputs.
                    MelvalioResults[HTE_Outputs.ICT_MelvalioResults].SpinDriftMOA =
                    RESULTS.TrajResData[index, 14] * 1000.0F * ScopeAdj;

                    HTE_Outputs.
                    MelvalioResults[HTE_Outputs.ICT_MelvalioResults].SpinDriftMrads =
                    RESULTS.TrajResData[index, 14] * 1000.0F;

                    // Column 1 is time since launch in seconds; column 15 is the gyroscopic
                    // stability factor at that row.
                    HTE_Outputs.
                    MelvalioResults[HTE_Outputs.ICT_MelvalioResults].TimeOfFlight =
                    RESULTS.TrajResData[index, 1];

                    HTE_Outputs.
                    MelvalioResults[HTE_Outputs.ICT_MelvalioResults].Gyro =
                    RESULTS.TrajResData[index, 15];

                }
                else
                {
                    // SI units keep metres per second and joules, and express heights and drifts
                    // in centimetres.
                    HTE_Outputs.MelvalioResults[HTE_Outputs.ICT_MelvalioResults].Velocity =
                    RESULTS.TrajResData[index, 6];

                    HTE_Outputs.MelvalioResults[HTE_Outputs.ICT_MelvalioResults].Energy =
                    RESULTS.TrajResData[index, 12];

                    HTE_Outputs.
                    MelvalioResults[HTE_Outputs.ICT_MelvalioResults].Trajectory =
                    RESULTS.TrajResData[index, 4] * 100.0F;

                    HTE_Outputs.
                    MelvalioResults[HTE_Outputs.ICT_MelvalioResults].ComeUpMOA =
                    RESULTS.TrajResData[index, 13] * 1000.0F * ScopeAdj;
                    HTE_Outputs.
                    MelvalioResults[HTE_Outputs.ICT_MelvalioResults]
                    .ComeUpMrads =
                    RESULTS.TrajResData[index, 13] * 1000.0F;

                    // Same drift as the English branch, left in metres and scaled to centimetres
                    // below.
                    ComputeDrift(RESULTS.TrajResData[index, 2],
                                    RESULTS.TrajResData[index, 3],
                                    RESULTS.TrajResData[index, 14],
                                    ref YCoord);

                    HTE_Outputs.
                    MelvalioResults[HTE_Outputs.ICT_MelvalioResults].WindDrift =
                    YCoord * 100.0F;

                    HTE_Outputs.
                    MelvalioResults[HTE_Outputs.ICT_MelvalioResults].WindDriftMOA =
                    RESULTS.TrajResData[index, 14] * 1000.0F * ScopeAdj;

                    HTE_Outputs.
                    MelvalioResults[HTE_Outputs.ICT_MelvalioResults].WindDriftMrads =
                    RESULTS.TrajResData[index, 14] * 1000.0F;

                    HTE_Outputs.
                    MelvalioResults[HTE_Outputs.ICT_MelvalioResults].SpinDrift =
                    YCoord * 100.0F;

                    HTE_Outputs.
                    MelvalioResults[HTE_Outputs.ICT_MelvalioResults].SpinDriftMOA =
                    RESULTS.TrajResData[index, 14] * 1000.0F * ScopeAdj;

                    HTE_Outputs.
                    MelvalioResults[HTE_Outputs.ICT_MelvalioResults].SpinDriftMrads =
                    RESULTS.TrajResData[index, 14] * 1000.0F;

                    HTE_Outputs.
                    MelvalioResults[HTE_Outputs.ICT_MelvalioResults].TimeOfFlight =
                    RESULTS.TrajResData[index, 1];

                    HTE_Outputs.
                    MelvalioResults[HTE_Outputs.ICT_MelvalioResults].Gyro =
                    RESULTS.TrajResData[index, 15];
                }

            }

            // Entry 1 is the muzzle, where the bore lies one sight height below the line of sight,
            // so its trajectory is set directly rather than computed.
            if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.English)
            {
                HTE_Outputs.MelvalioResults[1].Trajectory =
                - HTE_Inputs.SightHeight * 39.37008F;
            }
            if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.SI)
            {
                HTE_Outputs.MelvalioResults[1].Trajectory =
                - HTE_Inputs.SightHeight * 100.0F;
            }
            // Turns the absolute heights of the remaining entries into heights relative to the
            // reference height and recomputes the come-ups from them.
            for (index = 2; index <= HTE_Outputs.ICT_MelvalioResults; index++)
            {
                if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.English)
                {
                    // Relative height in inches: the row height minus the reference height from
                    // the second run or the DEFAULT search.
                    HTE_Outputs.MelvalioResults[index].Trajectory =
                        HTE_Outputs.MelvalioResults[index].Trajectory -
                        ZCoord * 39.37008F;

                    // Range in inches for ReCalcDrop: yards times 36, or metres times 3.28084 feet
                    // per metre times 12.
                    if (HTE_Inputs.RangeUnitsOption == (int)HTE_RangeUnitsOption.Yards)
                    {
                        XCoord = HTE_Outputs.MelvalioResults[index].Range * 36.0F;
                    }
                    if (HTE_Inputs.RangeUnitsOption != (int)HTE_RangeUnitsOption.Yards)
                    {
                        XCoord = HTE_Outputs.MelvalioResults[index].Range * 3.28084F * 12.0F;
                    }
                    // Come-up angle from the relative height over the slant range, in MOA and
                    // milliradians.
                    ReCalcDrop(ScopeAdj,
                         HTE_Outputs.MelvalioResults[index].Trajectory,
                         XCoord,
                         ref HTE_Outputs.MelvalioResults[index].ComeUpMOA,
                         ref HTE_Outputs.MelvalioResults[index].ComeUpMrads);

                }
                else
                {
                    HTE_Outputs.MelvalioResults[index].Trajectory =
                        HTE_Outputs.MelvalioResults[index].Trajectory -
                        ZCoord * 100.0F;

                    if (HTE_Inputs.RangeUnitsOption == (int)HTE_RangeUnitsOption.Yards)
                    {
                        // Range in centimetres: yards times 3 feet per yard over 3.28084 feet per
                        // metre gives metres, then times 100.
                        YCoord = HTE_Outputs.MelvalioResults[index].Range *
                                  3.0F / 3.28084F * 100;
                    }
                    if (HTE_Inputs.RangeUnitsOption != (int)HTE_RangeUnitsOption.Yards)
                    {
                        YCoord = HTE_Outputs.MelvalioResults[index].Range * 100;
                    }
                    ReCalcDrop(ScopeAdj,
                         HTE_Outputs.MelvalioResults[index].Trajectory,
                         YCoord,
                         ref HTE_Outputs.MelvalioResults[index].ComeUpMOA,
                         ref HTE_Outputs.MelvalioResults[index].ComeUpMrads);

                }
            }

            // Clears the wind at every atmosphere level. ATMOS belongs to this call, so nothing
            // outside it sees the change.
            for (int i = 1; i <= ATMOS.IMET; i++)
            {
                ATMOS.VWX[i] = 0.0F;
                ATMOS.VWY[i] = 0.0F;
            }

            // Same launch angle and stop range as the third run, so both runs write rows at the
            // same slant stations and entry index - 1 below pairs with row index.
            INIT.GAMI = QEValue + HTE_Inputs.ShootingAngle;

            MISC.SFINAL = HTE_Inputs.MaximumRange;

            // Windless run; it overwrites the rows of the third run, whose values already sit in
            // MelvalioResults.
            FourMainFP(HTE_Inputs,
                                        HTE_ProjInputs,
                                        HTE_Outputs,
                                        DERIV,
                                        ROCKET,
                                        MISC,
                                        INIT,
                                        PHY,
                                        OUT4D,
                                        ATMOS,
                                        OLDNOW4,
                                        SSET4,
                                        COEFF,
                                        EARTHPARAM,
                                        RESULTS);

            // Compares each windless row with the entry made from the same station: wind drift
            // becomes the with-wind drift minus the windless drift, and spin drift the windless
            // drift itself.
            for (index = 2; index <= RESULTS.ICT_TrajResData; index++)
            {
                if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.English)
                {
                    if (HTE_Inputs.RangeUnitsOption == (int)HTE_RangeUnitsOption.Yards)
                    {
                        XCoord = HTE_Outputs.MelvalioResults[index - 1].Range * 36.0F;
                    }
                    if (HTE_Inputs.RangeUnitsOption != (int)HTE_RangeUnitsOption.Yards)
                    {
                        XCoord = HTE_Outputs.MelvalioResults[index - 1].Range * 3.28084F * 12.0F;
                    }

                    // Windless sideways offset in metres, left in YCoord.
                    ComputeDrift(RESULTS.TrajResData[index, 2],
                                RESULTS.TrajResData[index, 3],
                                RESULTS.TrajResData[index, 14],
                                ref YCoord);

                    // Stored with-wind drift minus the windless drift, in inches.
                    HTE_Outputs.MelvalioResults[index - 1].WindDrift =
                        HTE_Outputs.MelvalioResults[index - 1].WindDrift -
                            YCoord * 39.37008F;

                    // Drift angle is atan2 of drift over range, so the muzzle entry at zero range
                    // yields 0 rather than a division by zero.
                    ReCalcDrift(ScopeAdj,
                                HTE_Outputs.MelvalioResults[index - 1].WindDrift,
                                XCoord,
                                ref HTE_Outputs.MelvalioResults[index - 1].WindDriftMOA,
                                ref HTE_Outputs.MelvalioResults[index - 1].
                                    WindDriftMrads);

                    // With no wind, the remaining sideways offset is the spin drift.
                    HTE_Outputs.MelvalioResults[index - 1].SpinDrift = YCoord * 39.37008F;

                    ReCalcDrift(ScopeAdj,
                                HTE_Outputs.MelvalioResults[index - 1].SpinDrift,
                                XCoord,
                                ref HTE_Outputs.MelvalioResults[index - 1].SpinDriftMOA,
                                ref HTE_Outputs.MelvalioResults[index - 1].
                                SpinDriftMrads);

                    // Vertical effect of wind: the with-wind relative height minus the windless
                    // height measured from the same reference, in inches.
                    HTE_Outputs.MelvalioResults[index - 1].VertWindJump =
                        HTE_Outputs.MelvalioResults[index - 1].Trajectory -
                        (RESULTS.TrajResData[index, 4] - ZCoord) * 39.37008F;

                    // Turns that vertical difference into MOA and milliradians at the entry's
                    // range.
                    ReCalcDrop(ScopeAdj,
                               HTE_Outputs.MelvalioResults[index - 1].VertWindJump,
                               XCoord,
                               ref HTE_Outputs.MelvalioResults[index - 1].
                                   VertWindJumpMOA,
                               ref HTE_Outputs.MelvalioResults[index - 1].
                                   VertWindJumpMrads);
                }
                else
                {

                    // In the SI branch the roles swap: YCoord carries the range in centimetres and
                    // XCoord the windless drift in metres.
                    if (HTE_Inputs.RangeUnitsOption == (int)HTE_RangeUnitsOption.Yards)
                    {
                        YCoord = HTE_Outputs.MelvalioResults[index - 1].Range * 3.0F / 3.28084F * 100;
                    }
                    if (HTE_Inputs.RangeUnitsOption != (int)HTE_RangeUnitsOption.Yards)
                    {
                        YCoord = HTE_Outputs.MelvalioResults[index - 1].Range * 100;
                    }

                    ComputeDrift(RESULTS.TrajResData[index, 2],
                                    RESULTS.TrajResData[index, 3],
                                    RESULTS.TrajResData[index, 14],
                                    ref XCoord);

                    HTE_Outputs.MelvalioResults[index - 1].WindDrift =
                        HTE_Outputs.MelvalioResults[index - 1].WindDrift -
                            XCoord * 100.0F;

                    ReCalcDrift(ScopeAdj,
                                HTE_Outputs.MelvalioResults[index - 1].WindDrift,
                                YCoord,
                                ref HTE_Outputs.MelvalioResults[index - 1].WindDriftMOA,
                                ref HTE_Outputs.MelvalioResults[index - 1].
                                    WindDriftMrads);

                    HTE_Outputs.MelvalioResults[index - 1].SpinDrift = XCoord * 100.0F;

                    ReCalcDrift(ScopeAdj,
                                HTE_Outputs.MelvalioResults[index - 1].SpinDrift,
                                YCoord,
                                ref HTE_Outputs.MelvalioResults[index - 1].SpinDriftMOA,
                                ref HTE_Outputs.MelvalioResults[index - 1].
                                SpinDriftMrads);

                    HTE_Outputs.MelvalioResults[index - 1].VertWindJump =
                        HTE_Outputs.MelvalioResults[index - 1].Trajectory -
                        (RESULTS.TrajResData[index, 4] - ZCoord) * 100.0F;

                    ReCalcDrop(ScopeAdj,
                               HTE_Outputs.MelvalioResults[index - 1].VertWindJump,
                               YCoord,
                               ref HTE_Outputs.MelvalioResults[index - 1].
                                   VertWindJumpMOA,
                               ref HTE_Outputs.MelvalioResults[index - 1].
                                   VertWindJumpMrads);
                }
            }

            // Final pass: recomputes the come-ups from the relative heights, then corrects heights
            // and come-ups for the shooting angle.
            for (index = 2; index <= HTE_Outputs.ICT_MelvalioResults; index++)
            {
                if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.English)
                {
                    if (HTE_Inputs.RangeUnitsOption == (int)HTE_RangeUnitsOption.Yards)
                    {
                        XCoord = HTE_Outputs.MelvalioResults[index].Range * 36.0F;
                    }
                    if (HTE_Inputs.RangeUnitsOption != (int)HTE_RangeUnitsOption.Yards)
                    {
                        XCoord = HTE_Outputs.MelvalioResults[index].Range * 3.28084F * 12.0F;
                    }

                    // Come-ups are recomputed before the height correction below, so they use the
                    // uncorrected relative height.
                    ReCalcDrop(ScopeAdj,
                               HTE_Outputs.MelvalioResults[index].Trajectory,
                               XCoord,
                               ref HTE_Outputs.MelvalioResults[index].ComeUpMOA,
                               ref HTE_Outputs.MelvalioResults[index].ComeUpMrads);

                    // Horizontal leg of a right triangle whose hypotenuse is the range and whose
                    // other side is the relative height, both in inches.
                    PriorTrajectory = HTE_pow(HTE_pow(XCoord, 2) -
                    HTE_pow(HTE_Outputs.MelvalioResults[index].Trajectory, 2), 0.5F);

                    // Removes the rise of the line of sight at the shooting angle over that leg.
                    // Example: a 10 degree angle (0.1745 rad) with a 3600 in leg subtracts 3600 *
                    // tan(0.1745), about 634.8 in; at 0 degrees nothing changes.
                    HTE_Outputs.MelvalioResults[index].Trajectory =
                        HTE_Outputs.MelvalioResults[index].Trajectory -
                        PriorTrajectory * HTE_tan(HTE_Inputs.ShootingAngle);

                }
                else
                {

                    if (HTE_Inputs.RangeUnitsOption == (int)HTE_RangeUnitsOption.Yards)
                    {
                        YCoord = HTE_Outputs.MelvalioResults[index].Range *
                                 3.0F / 3.28084F * 100;
                    }
                    if (HTE_Inputs.RangeUnitsOption != (int)HTE_RangeUnitsOption.Yards)
                    {
                        YCoord = HTE_Outputs.MelvalioResults[index].Range * 100;
                    }

                    TrajCoord = YCoord * HTE_sin(HTE_Inputs.ShootingAngle);
                    TargetCoord = (HTE_Outputs.MelvalioResults[index].Trajectory - TrajCoord) *
                         HTE_cos(HTE_Inputs.ShootingAngle);

                    // Same come-up recomputation in centimetres, again before the height
                    // correction.
                    ReCalcDrop(ScopeAdj,
                               HTE_Outputs.MelvalioResults[index].Trajectory,
                               YCoord,
                               ref HTE_Outputs.MelvalioResults[index].ComeUpMOA,
                               ref HTE_Outputs.MelvalioResults[index].ComeUpMrads);

                    PriorTrajectory =
                    HTE_pow(HTE_pow(YCoord, 2) -
                    HTE_pow(HTE_Outputs.MelvalioResults[index].Trajectory, 2), 0.5F);

                    HTE_Outputs.MelvalioResults[index].Trajectory =
                        HTE_Outputs.MelvalioResults[index].Trajectory -
                        PriorTrajectory * HTE_tan(HTE_Inputs.ShootingAngle);

                }

                // The shooting angle in MOA and milliradians, taken off every come-up. Example:
                // 0.1745 rad gives 174.5 mrad and 174.5 * 3.438, about 600 MOA. ZCoord and
                // PriorTrajectory are reused as scratch values here.
                ZCoord = HTE_Inputs.ShootingAngle * 1000.0F * ScopeAdj;
                PriorTrajectory = HTE_Inputs.ShootingAngle * 1000.0F;

                HTE_Outputs.MelvalioResults[index].ComeUpMOA =
                    HTE_Outputs.MelvalioResults[index].ComeUpMOA -
                        ZCoord;

                HTE_Outputs.MelvalioResults[index].ComeUpMrads =
                    HTE_Outputs.MelvalioResults[index].ComeUpMrads -
                        PriorTrajectory;

            }

            // HTE_Valid, or the warning left by the DEFAULT search.
            return HTE_Error;
        }


        #endregion HTE_Analysis


        #region ReCalcDrop

        /// <summary>
        /// Turns a height offset at a slant distance, both in the same unit, into the angle
        /// asin(ZCoord / XCoord), returned in milliradians (times 1000) and MOA (times Factor as
        /// well). A zero distance yields angle 0. Example: -10 in at 3600 in gives about -0.002778
        /// rad, so -2.778 mrad and about -9.55 MOA with Factor 3.438. A ratio beyond plus or minus
        /// 1 makes asin return NaN. Always returns HTE_Valid.
        /// </summary>
        public static HTE_Status ReCalcDrop(float Factor,
                                              float ZCoord,
                                              float XCoord,
                                              ref float DropMOA,
                                              ref float DropMrads)
        {
            float Angle = 0.0F;
            if (XCoord != 0)
            {
                Angle = HTE_asin(ZCoord / XCoord);
            }

            DropMOA = Angle * 1000.0F * Factor;

            DropMrads = Angle * 1000.0F;

            return HTE_Status.HTE_Valid;
        }

        #endregion ReCalcDrop

        #region ReCalcDrift

        /// <summary>
        /// Turns a sideways offset and a distance into the angle atan2(YCoord, XCoord), in
        /// milliradians and MOA. Unlike ReCalcDrop it uses the tangent, and atan2 copes with a zero
        /// distance. Example: 5 in at 3600 in gives about 0.001389 rad, 1.389 mrad and 4.775 MOA.
        /// Always returns HTE_Valid.
        /// </summary>
        public static HTE_Status ReCalcDrift(float Factor,
                                               float YCoord,
                                               float XCoord,
                                               ref float DriftMOA,
                                               ref float DriftMrads)
        {
            float Angle = HTE_atan2(YCoord, XCoord);
            DriftMOA = Angle * 1000.0F * Factor;

            DriftMrads = Angle * 1000.0F;

            return HTE_Status.HTE_Valid;
        }

        #endregion ReCalcDrift


        #region ComputeDrift

        /// <summary>
        /// Sideways offset as the horizontal distance sqrt(Coord1² + Coord2²) times Angle, taking
        /// Angle in radians as its own sine, which is close for small angles. Example: 500 m
        /// downrange and 2 m across with Angle 0.004 gives about 500.004 * 0.004 = 2.0 m. Always
        /// returns HTE_Valid.
        /// </summary>
        public static HTE_Status ComputeDrift(float Coord1,
                                               float Coord2,
                                               float Angle,
                                               ref float Drift)
        {
            float Radius = HTE_sqrt(Coord1 * Coord1 +
                                             Coord2 * Coord2);
            float SinAngle = Angle;

            float Rad = Radius * SinAngle;
            Drift = Rad;
            return HTE_Status.HTE_Valid;
        }

        #endregion ComputeDrift

        #region HTE_ZeroAngleIterationOptionAnalysis

        /// <summary>
        /// Same sequence as HTE_Analysis, except that the later runs stop at the zero target
        /// distance and repeat in a loop that corrects the launch angle until the measured height
        /// at that distance is within 0.001 m of ImpactHtAtZeroTargDist, for at most 10 passes.
        /// Every pass refills HTE_Outputs, so the table left is that of the last pass, and the
        /// final angle is written to QEatZeroRange.
        /// </summary>
        public static HTE_Status
        HTE_ZeroAngleIterationOptionAnalysis(HTE_UserInputParams HTE_Inputs,
                                               HTE_ProjParams HTE_ProjInputs,
                                               HTE_OutputRows HTE_Outputs)
        {
            HTE_Status HTE_Error;
            float XCoord, YCoord, ZCoord, XF, YF, SLT;
            float ZCoord0;
            float DeltaX = 0.0F;
            float DeltaZ = 0.0F;
            float AltitudeCoord;
            float JumpCoord;
            int index;
            float Trajectory, PriorTrajectory;
            float DefaultFlag = 0.0F;
            float ZeroTargetDistance = 0.0F;
            float ZeroTargetDistanceRev = 0.0F;
            float QEValue = 0.0F;
            float QEValue1 = 0.0F;
            float QEValue2 = 0.0F;
            float TargetCoord = 0.0F;
            float TrajCoord = 0.0F;
            int TryCount = 0;
            /*
                  Main Flow of the Melvalio Ballistic Software
            */
            PHY PHY = new PHY();
            INIT INIT = new INIT();
            MISC MISC = new MISC();
            DERIV DERIV = new DERIV();
            COEFF COEFF = new COEFF();
            ROCKET ROCKET = new ROCKET();
            ATMOS ATMOS = new ATMOS();
            THEAC THEAC = new THEAC();
            EARTHPARAM EARTHPARAM = new EARTHPARAM();
            SSET4 SSET4 = new SSET4();
            OLDNOW4 OLDNOW4 = new OLDNOW4();
            OUT4D OUT4D = new OUT4D();
            RESULTS RESULTS = new RESULTS();

            HTE_Error = HTE_Status.HTE_Valid;

            // Validation and conversion run exactly once for this input object, since HTE_Analysis
            // skips its own when it dispatches here.
            HTE_Error = HTE_CheckMelvalioData(HTE_Inputs,
                                               HTE_ProjInputs);
            if (HTE_Error != HTE_Status.HTE_Valid)
            {
                return HTE_Error;
            }
            // HTE_Initialize also converts ZeroTargetDistance and ImpactHtAtZeroTargDist to
            // metres, which the code below relies on.
            HTE_Error = HTE_Initialize(HTE_Inputs,
                                              HTE_ProjInputs,
                                              PHY,
                                              INIT,
                                              MISC,
                                              EARTHPARAM,
                                              ROCKET,
                                              DERIV,
                                              COEFF,
                                              THEAC,
                                              ATMOS,
                                              RESULTS);
            if (HTE_Error != HTE_Status.HTE_Valid)
            {
                return HTE_Error;
            }

            // Read after HTE_Initialize, so the saved copy is in metres; the inputs field itself
            // is also the divisor in the angle correction.
            float SaveZeroTargetDistance = HTE_Inputs.ZeroTargetDistance;

            // Rows and print stations are spaced by the zero target distance, so a run stopped at
            // that distance writes rows only at the launch point and at the target.
            MISC.SPRT = HTE_Inputs.ZeroTargetDistance;
            MISC.SPLO = MISC.SPRT;
            // As in HTE_Analysis, the zero-range runs start 5 ft higher, matching the 60 inch
            // offset in the DEFAULT search.
            INIT.ZI = INIT.ZI + (5.0F * 0.3048F);
            INIT.GAMI = 0.0F;

            MISC.SFINAL = HTE_Inputs.ZeroRange;

            // Level shot to the zero range, as in HTE_Analysis, with rows spaced by the zero
            // target distance.
            HTE_Error = FourMainFP(HTE_Inputs,
                                        HTE_ProjInputs,
                                        HTE_Outputs,
                                        DERIV,
                                        ROCKET,
                                        MISC,
                                        INIT,
                                        PHY,
                                        OUT4D,
                                        ATMOS,
                                        OLDNOW4,
                                        SSET4,
                                        COEFF,
                                        EARTHPARAM,
                                        RESULTS);

            // Drop angle at the last row, in milliradians.
            Trajectory = RESULTS.TrajResData[RESULTS.ICT_TrajResData, 13] * 1000.0F;

            XCoord = HTE_Inputs.SightHeight * 39.37008F;

            YCoord = HTE_Inputs.ZeroRange * 39.37008F / 36.0F;

            // Same zero-angle estimate as in HTE_Analysis; here it is only the starting point for
            // the iteration.
            QEValue = (Trajectory + XCoord / 36.0F / YCoord * 1000) *
                                              1.0183381F / 1018.5916F;

            if (HTE_Inputs.ZeroRangeOption == (int)HTE_ZeroRangeOption.INPUT)
            {

                if (QEValue * 57.29578F > 2)
                {
                    HTE_Error = HTE_Status.HTE_ZeroRangeQE;
                    return HTE_Error;
                }
                HTE_Inputs.QEatZeroRange = QEValue;

            }

            if (HTE_Inputs.ZeroRangeOption == (int)HTE_ZeroRangeOption.DEFAULT)
            {
                QEValue = HTE_Inputs.QEatZeroRange;

            }
            if (HTE_Inputs.ZeroRangeOption == (int)HTE_ZeroRangeOption.DEFAULT)
            {
                MISC.SFINAL = 3500.0F;

                // DefaultFlag keeps the zero target spacing set above, which the DEFAULT search
                // puts back afterwards.
                DefaultFlag = MISC.SPRT;
                MISC.SPRT = 1;
                MISC.SPLO = MISC.SPRT;
            }

            // Zero-angle run from the lowered launch point; its last row gives the reference
            // height ZCoord0.
            INIT.GAMI = QEValue;
            INIT.ZI = INIT.ZI - HTE_Inputs.SightHeight;

            HTE_Error = FourMainFP(HTE_Inputs,
                                        HTE_ProjInputs,
                                        HTE_Outputs,
                                        DERIV,
                                        ROCKET,
                                        MISC,
                                        INIT,
                                        PHY,
                                        OUT4D,
                                        ATMOS,
                                        OLDNOW4,
                                        SSET4,
                                        COEFF,
                                        EARTHPARAM,
                                        RESULTS);

            // ZCoord0 holds the reference height here, leaving ZCoord free as a scratch value in
            // the search and the loop.
            ZCoord0 = RESULTS.TrajResData[RESULTS.ICT_TrajResData, 4];

            if (HTE_Inputs.ZeroRangeOption ==
                (int)HTE_ZeroRangeOption.DEFAULT)
            {
                AltitudeCoord = HTE_Inputs.Altitude * 39.37008F * 0.9999999F;
                index = 0;

                // DEFAULT search over the 1 m rows, as in HTE_Analysis, writing the crossing
                // height into ZCoord0.
                for (int i = 1; i <= RESULTS.ICT_TrajResData - 1; i++)
                {
                    ZCoord = RESULTS.TrajResData[i, 4] * 39.37008F - 60.0F;
                    JumpCoord = RESULTS.TrajResData[i + 1, 4] * 39.37008F - 60.0F;

                    if (ZCoord >= AltitudeCoord && JumpCoord <= AltitudeCoord)
                    {
                        TargetCoord = (AltitudeCoord - JumpCoord) /
                                        (ZCoord - JumpCoord);
                        XF = RESULTS.TrajResData[i + 1, 2] + TargetCoord *
                             (RESULTS.TrajResData[i, 2] - RESULTS.TrajResData[i + 1, 2]);
                        YF = RESULTS.TrajResData[i + 1, 3] + TargetCoord *
                             (RESULTS.TrajResData[i, 3] - RESULTS.TrajResData[i + 1, 3]);
                        ZCoord0 = RESULTS.TrajResData[i + 1, 4] + TargetCoord *
                                 (RESULTS.TrajResData[i, 4] - RESULTS.TrajResData[i + 1, 4]);
                        SLT = RESULTS.TrajResData[i + 1, 5] + TargetCoord *
                              (RESULTS.TrajResData[i, 5] - RESULTS.TrajResData[i + 1, 5]);

                        // Curvature correction at the crossing, zero when Coriolis is off.
                        AdjImpct(XF,
                                 YF,
                                 SLT,
                                 ref DeltaX,
                                 ref DeltaZ,
                                 INIT,
                                 EARTHPARAM,
                                 MISC);

                        ZCoord0 = ZCoord0 + DeltaZ;
                        index = 1;
                    }

                }

                MISC.SPRT = DefaultFlag;
                MISC.SPLO = MISC.SPRT;

                // No crossing: warning status and the altitude-plus-5-ft fallback, after which the
                // iteration still runs.
                if (index == 0)
                {
                    HTE_Error = HTE_Status.HTE_WarnZeroRangeQE;
                    ZCoord0 = 5.0F * 0.3048F + HTE_Inputs.Altitude;
                }

            }
            // Angles over 2 degrees end here without iterating.
            if (QEValue * 57.29578F > 2)
            {
                return HTE_Error;
            }

            // ZeroTargetDistance is reused as the height error in metres; it starts at 999 and
            // each pass overwrites it.
            ZeroTargetDistance = 999.0F;

            // Tolerance on the height error, 0.001 m.
            ZeroTargetDistanceRev = .001F;

            // Pass counter; 10 passes is the limit.
            TryCount = 0;

            // Each pass: run with wind to the target, fill the table, run without wind, split the
            // drifts, correct for the shooting angle, then measure the height error and adjust the
            // angle.
            do
            {
                // QEValue changes every pass, and Inc4D overwrites INIT.GAMI during each run, so
                // the launch angle and stop range are set before every run.
                INIT.GAMI = QEValue + HTE_Inputs.ShootingAngle;

                MISC.SFINAL = SaveZeroTargetDistance;

                FourMainFP(HTE_Inputs,
                                            HTE_ProjInputs,
                                            HTE_Outputs,
                                            DERIV,
                                            ROCKET,
                                            MISC,
                                            INIT,
                                            PHY,
                                            OUT4D,
                                            ATMOS,
                                            OLDNOW4,
                                            SSET4,
                                            COEFF,
                                            EARTHPARAM,
                                            RESULTS);

                // Table filled the same way as in HTE_Analysis; because the run stops at the zero
                // target distance, its last entry is the target station.
                HTE_Outputs.ICT_MelvalioResults = 0;
                float ScopeAdj = 3.438F;
                for (index = 2; index <= RESULTS.ICT_TrajResData; index++)
                {
                    HTE_Outputs.ICT_MelvalioResults = HTE_Outputs.ICT_MelvalioResults + 1;

                    if (HTE_Inputs.RangeUnitsOption == (int)HTE_RangeUnitsOption.Yards)
                    {
                        HTE_Outputs.MelvalioResults[HTE_Outputs.ICT_MelvalioResults].
                        Range = RESULTS.TrajResData[index, 5] * 1.0936133F;
                    }
                    else
                    {
                        HTE_Outputs.MelvalioResults[HTE_Outputs.ICT_MelvalioResults].Range =
                        RESULTS.TrajResData[index, 5];
                    }
                    if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.English)
                    {
                        HTE_Outputs.MelvalioResults[HTE_Outputs.ICT_MelvalioResults].Velocity =
                        RESULTS.TrajResData[index, 6] * 3.28084F;

                        HTE_Outputs.MelvalioResults[HTE_Outputs.ICT_MelvalioResults].Energy =
                        RESULTS.TrajResData[index, 12] * 0.7375621F;

                        HTE_Outputs.
                        MelvalioResults[HTE_Outputs.ICT_MelvalioResults].Trajectory =
                        RESULTS.TrajResData[index, 4] * 39.37008F;

                        HTE_Outputs.
                        MelvalioResults[HTE_Outputs.ICT_MelvalioResults].ComeUpMOA =
                        RESULTS.TrajResData[index, 13] * 1000.0F * ScopeAdj;

                        HTE_Outputs.
                        MelvalioResults[HTE_Outputs.ICT_MelvalioResults].ComeUpMrads =
                        RESULTS.TrajResData[index, 13] * 1000.0F;

                        ComputeDrift(RESULTS.TrajResData[index, 2],
                                     RESULTS.TrajResData[index, 3],
                                     RESULTS.TrajResData[index, 14],
                                     ref YCoord);

                        HTE_Outputs.
                        MelvalioResults[HTE_Outputs.ICT_MelvalioResults].WindDrift =
                        YCoord * 39.37008F;

                        HTE_Outputs.
                        MelvalioResults[HTE_Outputs.ICT_MelvalioResults].WindDriftMOA =
                        RESULTS.TrajResData[index, 14] * 1000.0F * ScopeAdj;

                        HTE_Outputs.
                        MelvalioResults[HTE_Outputs.ICT_MelvalioResults].WindDriftMrads =
                        RESULTS.TrajResData[index, 14] * 1000.0F;

                        HTE_Outputs.
                        MelvalioResults[HTE_Outputs.ICT_MelvalioResults].SpinDrift =
                        YCoord * 39.37008F;

                        HTE_Outputs.
                        MelvalioResults[HTE_Outputs.ICT_MelvalioResults].SpinDriftMOA =
                        RESULTS.TrajResData[index, 14] * 1000.0F * ScopeAdj;

                        HTE_Outputs.
                        MelvalioResults[HTE_Outputs.ICT_MelvalioResults].SpinDriftMrads =
                        RESULTS.TrajResData[index, 14] * 1000.0F;

                        HTE_Outputs.
                        MelvalioResults[HTE_Outputs.ICT_MelvalioResults].TimeOfFlight =
                        RESULTS.TrajResData[index, 1];

                        HTE_Outputs.
                        MelvalioResults[HTE_Outputs.ICT_MelvalioResults].Gyro =
                        RESULTS.TrajResData[index, 15];

                    }
                    else
                    {
                        HTE_Outputs.MelvalioResults[HTE_Outputs.ICT_MelvalioResults].Velocity =
                        RESULTS.TrajResData[index, 6];

                        HTE_Outputs.MelvalioResults[HTE_Outputs.ICT_MelvalioResults].Energy =
                        RESULTS.TrajResData[index, 12];

                        HTE_Outputs.
                        MelvalioResults[HTE_Outputs.ICT_MelvalioResults].Trajectory =
                        RESULTS.TrajResData[index, 4] * 100.0F;

                        HTE_Outputs.
                        MelvalioResults[HTE_Outputs.ICT_MelvalioResults].ComeUpMOA =
                        RESULTS.TrajResData[index, 13] * 1000.0F * ScopeAdj;

                        HTE_Outputs.
                        MelvalioResults[HTE_Outputs.ICT_MelvalioResults].ComeUpMrads =
                        RESULTS.TrajResData[index, 13] * 1000.0F;

                        ComputeDrift(RESULTS.TrajResData[index, 2],
                                        RESULTS.TrajResData[index, 3],
                                        RESULTS.TrajResData[index, 14],
                                        ref YCoord);

                        HTE_Outputs.
                        MelvalioResults[HTE_Outputs.ICT_MelvalioResults].WindDrift =
                        YCoord * 100.0F;

                        HTE_Outputs.
                        MelvalioResults[HTE_Outputs.ICT_MelvalioResults].WindDriftMOA =
                        RESULTS.TrajResData[index, 14] * 1000.0F * ScopeAdj;

                        HTE_Outputs.
                        MelvalioResults[HTE_Outputs.ICT_MelvalioResults].WindDriftMrads =
                        RESULTS.TrajResData[index, 14] * 1000.0F;

                        HTE_Outputs.
                        MelvalioResults[HTE_Outputs.ICT_MelvalioResults].SpinDrift =
                        YCoord * 100.0F;

                        HTE_Outputs.
                        MelvalioResults[HTE_Outputs.ICT_MelvalioResults].SpinDriftMOA =
                        RESULTS.TrajResData[index, 14] * 1000.0F * ScopeAdj;

                        HTE_Outputs.
                        MelvalioResults[HTE_Outputs.ICT_MelvalioResults].SpinDriftMrads =
                        RESULTS.TrajResData[index, 14] * 1000.0F;

                        HTE_Outputs.
                        MelvalioResults[HTE_Outputs.ICT_MelvalioResults].TimeOfFlight =
                        RESULTS.TrajResData[index, 1];

                        HTE_Outputs.
                        MelvalioResults[HTE_Outputs.ICT_MelvalioResults].Gyro =
                        RESULTS.TrajResData[index, 15];
                    }

                }

                // Muzzle entry and relative heights, measured from ZCoord0.
                if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.English)
                {
                    HTE_Outputs.MelvalioResults[1].Trajectory =
                    - HTE_Inputs.SightHeight * 39.37008F;
                }
                if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.SI)
                {
                    HTE_Outputs.MelvalioResults[1].Trajectory =
                    - HTE_Inputs.SightHeight * 100.0F;
                }
                for (index = 2;
                    index <= HTE_Outputs.ICT_MelvalioResults;
                    index++)
                {
                    if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.English)
                    {
                        // Relative height in inches from the reference height of this call.
                        HTE_Outputs.MelvalioResults[index].Trajectory =
                            HTE_Outputs.MelvalioResults[index].Trajectory -
                            ZCoord0 * 39.37008F;

                        if (HTE_Inputs.RangeUnitsOption == (int)HTE_RangeUnitsOption.Yards)
                        {
                            XCoord = HTE_Outputs.MelvalioResults[index].Range * 36.0F;
                        }
                        if (HTE_Inputs.RangeUnitsOption != (int)HTE_RangeUnitsOption.Yards)
                        {
                            XCoord = HTE_Outputs.MelvalioResults[index].Range * 3.28084F * 12.0F;
                        }
                        ReCalcDrop(ScopeAdj,
                             HTE_Outputs.MelvalioResults[index].Trajectory,
                             XCoord,
                             ref HTE_Outputs.MelvalioResults[index].ComeUpMOA,
                             ref HTE_Outputs.MelvalioResults[index].ComeUpMrads);

                    }
                    else
                    {
                        HTE_Outputs.MelvalioResults[index].Trajectory =
                            HTE_Outputs.MelvalioResults[index].Trajectory -
                            ZCoord0 * 100.0F;

                        if (HTE_Inputs.RangeUnitsOption == (int)HTE_RangeUnitsOption.Yards)
                        {
                            YCoord = HTE_Outputs.MelvalioResults[index].Range * 3.0F / 3.28084F * 100;
                        }
                        if (HTE_Inputs.RangeUnitsOption != (int)HTE_RangeUnitsOption.Yards)
                        {
                            YCoord = HTE_Outputs.MelvalioResults[index].Range * 100;
                        }

                        ReCalcDrop(ScopeAdj,
                             HTE_Outputs.MelvalioResults[index].Trajectory,
                             YCoord,
                             ref HTE_Outputs.MelvalioResults[index].ComeUpMOA,
                             ref HTE_Outputs.MelvalioResults[index].ComeUpMrads);

                    }
                }
                // Keeps the first level's wind before clearing it. HTE_Initialize gives every
                // level the same wind, so writing these two values back to all levels after the
                // windless run restores the wind for the next pass.
                QEValue1 = ATMOS.VWX[1];
                QEValue2 = ATMOS.VWY[1];
                for (int i = 1; i <= ATMOS.IMET; i++)
                {
                    ATMOS.VWX[i] = 0.0F;
                    ATMOS.VWY[i] = 0.0F;
                }

               
                // Same launch angle and stop as the wind run of this pass, so the windless rows
                // fall on the same stations.
                INIT.GAMI = QEValue + HTE_Inputs.ShootingAngle;

                MISC.SFINAL = SaveZeroTargetDistance;

                // Windless run for the drift split.
                FourMainFP(HTE_Inputs,
                                            HTE_ProjInputs,
                                            HTE_Outputs,
                                            DERIV,
                                            ROCKET,
                                            MISC,
                                            INIT,
                                            PHY,
                                            OUT4D,
                                            ATMOS,
                                            OLDNOW4,
                                            SSET4,
                                            COEFF,
                                            EARTHPARAM,
                                            RESULTS);

               // Wind drift, spin drift and the vertical wind effect from the two runs, paired by
               // station as in HTE_Analysis.
               for (index = 2; index <= RESULTS.ICT_TrajResData; index++)
                {
                    if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.English)
                    {
                        if (HTE_Inputs.RangeUnitsOption == (int)HTE_RangeUnitsOption.Yards)
                        {
                            XCoord = HTE_Outputs.MelvalioResults[index - 1].Range * 36.0F;
                        }
                        if (HTE_Inputs.RangeUnitsOption != (int)HTE_RangeUnitsOption.Yards)
                        {
                            XCoord = HTE_Outputs.MelvalioResults[index - 1].Range * 3.28084F * 12.0F;
                        }

                        ComputeDrift(RESULTS.TrajResData[index, 2],
                                    RESULTS.TrajResData[index, 3],
                                    RESULTS.TrajResData[index, 14],
                                    ref YCoord);

                        HTE_Outputs.MelvalioResults[index - 1].WindDrift =
                            HTE_Outputs.MelvalioResults[index - 1].WindDrift -
                                YCoord * 39.37008F;

                        ReCalcDrift(ScopeAdj,
                                    HTE_Outputs.MelvalioResults[index - 1].WindDrift,
                                    XCoord,
                                    ref HTE_Outputs.MelvalioResults[index - 1].WindDriftMOA,
                                    ref HTE_Outputs.MelvalioResults[index - 1].
                                        WindDriftMrads);

                        HTE_Outputs.MelvalioResults[index - 1].SpinDrift =
                            YCoord * 39.37008F;

                        ReCalcDrift(ScopeAdj,
                                    HTE_Outputs.MelvalioResults[index - 1].SpinDrift,
                                    XCoord,
                                    ref HTE_Outputs.MelvalioResults[index - 1].SpinDriftMOA,
                                    ref HTE_Outputs.MelvalioResults[index - 1].
                                    SpinDriftMrads);

                        HTE_Outputs.MelvalioResults[index - 1].VertWindJump =
                            HTE_Outputs.MelvalioResults[index - 1].Trajectory -
                            (RESULTS.TrajResData[index, 4] - ZCoord0) * 39.37008F;

                        ReCalcDrop(ScopeAdj,
                                   HTE_Outputs.MelvalioResults[index - 1].VertWindJump,
                                   XCoord,
                                   ref HTE_Outputs.MelvalioResults[index - 1].
                                       VertWindJumpMOA,
                                   ref HTE_Outputs.MelvalioResults[index - 1].
                                       VertWindJumpMrads);
                    }
                    else
                    {

                        if (HTE_Inputs.RangeUnitsOption == (int)HTE_RangeUnitsOption.Yards)
                        {
                            YCoord = HTE_Outputs.MelvalioResults[index - 1].Range * 3.0F / 3.28084F * 100;
                        }
                        if (HTE_Inputs.RangeUnitsOption != (int)HTE_RangeUnitsOption.Yards)
                        {
                            YCoord = HTE_Outputs.MelvalioResults[index - 1].Range * 100;
                        }

                        ComputeDrift(RESULTS.TrajResData[index, 2],
                                        RESULTS.TrajResData[index, 3],
                                        RESULTS.TrajResData[index, 14],
                                        ref XCoord);

                        HTE_Outputs.MelvalioResults[index - 1].WindDrift =
                            HTE_Outputs.MelvalioResults[index - 1].WindDrift -
                                XCoord * 100.0F;

                        ReCalcDrift(ScopeAdj,
                                    HTE_Outputs.MelvalioResults[index - 1].WindDrift,
                                    YCoord,
                                    ref HTE_Outputs.MelvalioResults[index - 1].WindDriftMOA,
                                    ref HTE_Outputs.MelvalioResults[index - 1].
                                        WindDriftMrads);

                        HTE_Outputs.MelvalioResults[index - 1].SpinDrift =
                            XCoord * 100.0F;

                        ReCalcDrift(ScopeAdj,
                                    HTE_Outputs.MelvalioResults[index - 1].SpinDrift,
                                    YCoord,
                                    ref HTE_Outputs.MelvalioResults[index - 1].SpinDriftMOA,
                                    ref HTE_Outputs.MelvalioResults[index - 1].
                                    SpinDriftMrads);

                        HTE_Outputs.MelvalioResults[index - 1].VertWindJump =
                            HTE_Outputs.MelvalioResults[index - 1].Trajectory -
                            (RESULTS.TrajResData[index, 4] - ZCoord0) * 100.0F;

                        ReCalcDrop(ScopeAdj,
                                   HTE_Outputs.MelvalioResults[index - 1].VertWindJump,
                                   YCoord,
                                   ref HTE_Outputs.MelvalioResults[index - 1].
                                       VertWindJumpMOA,
                                   ref HTE_Outputs.MelvalioResults[index - 1].
                                       VertWindJumpMrads);
                    }
                }

                // Wind back on at every level for the next pass.
                for (int i = 1; i <= ATMOS.IMET; i++)
                {
                    ATMOS.VWX[i] = QEValue1;
                    ATMOS.VWY[i] = QEValue2;
                }

                // Shooting-angle correction of heights and come-ups, as in HTE_Analysis.
                for (index = 2;
                    index <= HTE_Outputs.ICT_MelvalioResults;
                    index++)
                {
                    if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.English)
                    {
                        if (HTE_Inputs.RangeUnitsOption == (int)HTE_RangeUnitsOption.Yards)
                        {
                            XCoord = HTE_Outputs.MelvalioResults[index].Range * 36.0F;
                        }
                        if (HTE_Inputs.RangeUnitsOption != (int)HTE_RangeUnitsOption.Yards)
                        {
                            XCoord = HTE_Outputs.MelvalioResults[index].Range * 3.28084F * 12.0F;
                        }

                        ReCalcDrop(ScopeAdj,
                                   HTE_Outputs.MelvalioResults[index].Trajectory,
                                   XCoord,
                                   ref HTE_Outputs.MelvalioResults[index].ComeUpMOA,
                                   ref HTE_Outputs.MelvalioResults[index].
                                   ComeUpMrads);

                        // Horizontal leg for the shooting-angle correction, in inches.
                        PriorTrajectory = HTE_pow(
                        HTE_pow(XCoord, 2) -
                        HTE_pow(HTE_Outputs.MelvalioResults[index].
                                         Trajectory, 2), 0.5F);

                        HTE_Outputs.MelvalioResults[index].Trajectory =
                            HTE_Outputs.MelvalioResults[index].Trajectory -
                                PriorTrajectory * HTE_tan(HTE_Inputs.ShootingAngle);

                    }
                    else
                    {

                        if (HTE_Inputs.RangeUnitsOption == (int)HTE_RangeUnitsOption.Yards)
                        {
                            YCoord = HTE_Outputs.MelvalioResults[index].Range *
                                     3.0F / 3.28084F * 100;
                        }
                        if (HTE_Inputs.RangeUnitsOption != (int)HTE_RangeUnitsOption.Yards)
                        {
                            YCoord = HTE_Outputs.MelvalioResults[index].Range * 100;
                        }

                        TrajCoord = YCoord * HTE_sin(HTE_Inputs.ShootingAngle);
                        TargetCoord = (HTE_Outputs.MelvalioResults[index].Trajectory - TrajCoord) *
                             HTE_cos(HTE_Inputs.ShootingAngle);

                        ReCalcDrop(ScopeAdj,
                                   HTE_Outputs.MelvalioResults[index].Trajectory,
                                   YCoord,
                                   ref HTE_Outputs.MelvalioResults[index].
                                       ComeUpMOA,
                                   ref HTE_Outputs.MelvalioResults[index].
                                       ComeUpMrads);

                        PriorTrajectory = 
                        HTE_pow(
                        HTE_pow(YCoord, 2) -
                        HTE_pow(HTE_Outputs.MelvalioResults[index].
                                         Trajectory, 2), 0.5F);

                        HTE_Outputs.MelvalioResults[index].Trajectory =
                            HTE_Outputs.MelvalioResults[index].Trajectory -
                                PriorTrajectory * HTE_tan(HTE_Inputs.ShootingAngle);

                    }

                    ZCoord = HTE_Inputs.ShootingAngle * 1000.0F * ScopeAdj;
                    PriorTrajectory = HTE_Inputs.ShootingAngle * 1000.0F;

                    HTE_Outputs.MelvalioResults[index].ComeUpMOA =
                        HTE_Outputs.MelvalioResults[index].ComeUpMOA -
                            ZCoord;

                    HTE_Outputs.MelvalioResults[index].ComeUpMrads =
                        HTE_Outputs.MelvalioResults[index].ComeUpMrads -
                            PriorTrajectory;

                }

                // Relative height of the last entry, the target station, plus its vertical wind
                // effect, in output units.
                ZCoord = (HTE_Outputs.MelvalioResults[HTE_Outputs.ICT_MelvalioResults].
                          Trajectory +
                          HTE_Outputs.MelvalioResults[HTE_Outputs.ICT_MelvalioResults].
                          VertWindJump);

                // Back to metres by the inverse of the output unit factor: inches over 39.37008,
                // centimetres over 100.
                if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.English)
                {
                    ZCoord = ZCoord / 39.37008F;
                }
                if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.SI)
                {
                    ZCoord = ZCoord / 100.0F;
                }

                // Height error at the target in metres; its size decides whether the loop ends.
                ZeroTargetDistance = ZCoord - HTE_Inputs.ImpactHtAtZeroTargDist;

                // Records the angle that produced this error before it is corrected, so on exit
                // QEatZeroRange holds the angle whose result met the tolerance.
                HTE_Inputs.QEatZeroRange = QEValue;

                // Lowers the angle by the angle the error subtends at the target distance.
                // Example: an error of +0.05 m at 100 m lowers QEValue by atan(0.0005), about
                // 0.0005 rad.
                QEValue = QEValue - 
                HTE_atan(ZeroTargetDistance / HTE_Inputs.ZeroTargetDistance);

                TryCount = TryCount + 1;

                // The pass count is written into ZeroAngleIterOption, so after the call that field
                // holds the number of passes rather than the option the caller set.
                HTE_Inputs.ZeroAngleIterOption = TryCount;

            } while (HTE_fabs(ZeroTargetDistance) > ZeroTargetDistanceRev && TryCount < 10 ) ;

            // Reaching 10 passes counts as failure even when the tenth met the tolerance:
            // QEatZeroRange becomes 0 and the status HTE_Invalid_Trajectory. Fewer passes keep the
            // angle recorded in the last pass.
            if (TryCount < 10)
            {
                HTE_Inputs.QEatZeroRange = HTE_Inputs.QEatZeroRange;
            }
            else
            {
                HTE_Inputs.QEatZeroRange = 0;
                HTE_Error = HTE_Status.HTE_Invalid_Trajectory;
            }

            return HTE_Error;
        }

        #endregion HTE_ZeroAngleIterationOptionAnalysis


        /// <summary>
        /// Returns the fixed version string kept with the data tables at the end of the class.
        /// </summary>
        public static string HTE_GetSolverVersion()
        {
            return HTE_GetSolverVersion_HTEBSAVersion;
        }

        #region AdjImpct

        /// <summary>
        /// Earth-curvature correction for a point at horizontal position (XF, YF) and slant range
        /// SLT, applied only when MISC.ICORIOLIS is positive. DELZ is how far a sphere of radius
        /// REQ drops below its tangent plane over the horizontal distance from the launch point, d²
        /// / (2 REQ). Example: 1000 m with REQ near 6.378e6 m gives 1e6 / 1.2756e7, about 0.078 m.
        /// DELX is the arc length minus the straight downrange distance. Always returns HTE_Valid.
        /// </summary>
        public static HTE_Status AdjImpct(float XF,
                                            float YF,
                                            float SLT,
                                            ref float DELX,
                                            ref float DELZ,
                                            INIT INIT,
                                            EARTHPARAM EARTHPARAM,
                                            MISC MISC
                                           )
        {
            float XI0;
            float YI0;
            float DELR;
            float BETA;
            float DELRD;
            float RG;
            // Both outputs are cleared first, so the early return leaves no correction.
            DELX = 0.0F;
            DELZ = 0.0F;
            if (MISC.ICORIOLIS <= 0)
            {
                return HTE_Status.HTE_Valid;
            }

            //  ------ ESTIMATE CURVATURE ------

            XI0 = HTE_sqrt(INIT.XI * INIT.XI +
                                    INIT.YI * INIT.YI);
            // XI0 and YI0 are the horizontal distances of the launch point and of the given point
            // from the origin.
            YI0 = HTE_sqrt(XF * XF + YF * YF);
            // Square of their difference over twice the radius.
            DELZ = (YI0 - XI0) * (YI0 - XI0) / (2.0F * EARTHPARAM.REQ);

            // BETA is the angle DELZ subtends along the slant range; DELR shortens the downrange
            // distance by its cosine.
            BETA = HTE_asin(DELZ / SLT);

            RG = XF - INIT.XI;
            DELR = RG * HTE_cos(BETA);

            // Arc length on the sphere for a chord DELR: 2 REQ asin(DELR / (2 REQ)), slightly
            // longer than the chord.
            DELRD = 2.0F * HTE_asin(DELR / (2.0F * EARTHPARAM.REQ));

            DELRD = EARTHPARAM.REQ * DELRD;

            // Extra downrange distance of the arc over the straight distance.
            DELX = DELRD - RG;

            return HTE_Status.HTE_Valid;
        }

        #endregion AdjImpct

        #region Aero4D

        /// <summary>
        /// Looks up the aerodynamic coefficients for the current Mach number SSET4.AMACH and
        /// squared yaw SSET4.AEPSQ. Every Mach table in COEFF is interpolated linearly between the
        /// two bracketing entries of COEFF.CM, and the Magnus values are then interpolated over the
        /// angle-of-attack grid CAOA. Results come back through the ref parameters scaled by the
        /// form factors; COEFF.CX0T and COEFF.CNPT are also left in COEFF for later calls. Always
        /// returns HTE_Valid.
        /// </summary>
        public static HTE_Status
        Aero4D(ref float CX0,
               ref float CX2,
               ref float CNA,
               ref float CNQ,
               ref float CYPA,
               ref float CMA,
               ref float CMQ,
               ref float CNPA,
               ref float CLP,
               ref float CLD,
               ref float CXF,
                SSET4 SSET4,
                COEFF COEFF,
                ROCKET ROCKET)
        {
            float AMCH;
            int J;
            int IK;
            float SF;
            float CX0INT = 0.0F;
            float CX2INT = 0.0F;
            float CXFINT = 0.0F;
            float CNAINT = 0.0F;
            float CNA3INT = 0.0F;
            float CNQINT = 0.0F;
            float CYPAINT = 0.0F;
            float CMAINT = 0.0F;
            float CMA3INT = 0.0F;
            float CMA5INT = 0.0F;
            float CMQINT = 0.0F;
            float CMQ2INT = 0.0F;
            int IPCN;
            float CLPINT = 0.0F;
            float CLDINT = 0.0F;
            float CAMNPA = 0.0F;
            float AOA = 0.0F;
            float SINAOA = 0.0F;

            // Mach is clamped to the table ends, so speeds outside the table reuse the first or
            // last entry instead of extrapolating.
            AMCH = SSET4.AMACH;

            if (AMCH < COEFF.CM[1])
            {
                AMCH = COEFF.CM[1];
            }

            if (AMCH > COEFF.CM[COEFF.NCX])
            {
                AMCH = COEFF.CM[COEFF.NCX];
            }

            // Takes the first pair IK, J with CM[IK] <= Mach <= CM[J], which needs CM ascending up
            // to NCX. Example: CM 0.8 and 1.0 with Mach 0.85 give SF = 0.25.
            for (int i = 2; i <= COEFF.NCX; i++)
            {
                J = i;
                IK = i - 1;

                if (AMCH >= COEFF.CM[IK] && AMCH <= COEFF.CM[J])
                {
                    SF = (AMCH - COEFF.CM[IK]) / (COEFF.CM[J] - COEFF.CM[IK]);
                    COEFF.CX0T = COEFF.CXS[IK] + SF * (COEFF.CXS[J] - COEFF.CXS[IK]);
                    // CX0INT takes the CX2S table and CX2INT the CX4S table; below they combine
                    // into the yaw-dependent axial term CX2.
                    CX0INT = COEFF.CX2S[IK] + SF * (COEFF.CX2S[J] - COEFF.CX2S[IK]);
                    CX2INT = COEFF.CX4S[IK] + SF * (COEFF.CX4S[J] - COEFF.CX4S[IK]);
                    CNAINT = COEFF.CNAS[IK] + SF * (COEFF.CNAS[J] - COEFF.CNAS[IK]);
                    CNA3INT = COEFF.CNA3S[IK] + SF * (COEFF.CNA3S[J] - COEFF.CNA3S[IK]);
                    CNQINT = COEFF.CNQS[IK] + SF * (COEFF.CNQS[J] - COEFF.CNQS[IK]);
                    CYPAINT = COEFF.CYPS[IK] + SF * (COEFF.CYPS[J] - COEFF.CYPS[IK]);
                    CMAINT = COEFF.CMAS[IK] + SF * (COEFF.CMAS[J] - COEFF.CMAS[IK]);
                    CMA3INT = COEFF.CMA3S[IK] + SF * (COEFF.CMA3S[J] - COEFF.CMA3S[IK]);
                    CMA5INT = COEFF.CMA5S[IK] + SF * (COEFF.CMA5S[J] - COEFF.CMA5S[IK]);
                    CMQINT = COEFF.CMQS[IK] + SF * (COEFF.CMQS[J] - COEFF.CMQS[IK]);
                    CMQ2INT = COEFF.CMQ2S[IK] + SF * (COEFF.CMQ2S[J] - COEFF.CMQ2S[IK]);


                    // Interpolates each of the NCNP Magnus columns at this Mach, giving one value
                    // per angle-of-attack grid point in CNPT.
                    for (IPCN = 1; IPCN <= COEFF.NCNP; IPCN++)
                    {
                        COEFF.CNPT[IPCN] = COEFF.CNPS[IK, IPCN] 
                                            + SF * (COEFF.CNPS[J, IPCN] - COEFF.CNPS[IK, IPCN]);
                    }

                    // Roll damping, roll driving and thrust-phase axial tables at the same
                    // fraction.
                    CLPINT = COEFF.CLPS[IK] + SF * (COEFF.CLPS[J] - COEFF.CLPS[IK]);
                    CLDINT = COEFF.CLDS[IK] + SF * (COEFF.CLDS[J] - COEFF.CLDS[IK]);
                    CXFINT = COEFF.CXFS[IK] + SF * (COEFF.CXFS[J] - COEFF.CXFS[IK]);
                    break;
                }
            }

            // Total angle of attack in radians from the squared yaw, asin of its square root, then
            // clamped between 0.000001 and the last grid angle. The lower bound keeps sin(AOA)
            // away from zero for the division below and places AOA inside the first grid interval,
            // which starts at 0.
            AOA = HTE_asin(HTE_sqrt(SSET4.AEPSQ));

            if (AOA < 0.000001F)
            {
               AOA = 0.000001F;
            }

            if (AOA > COEFF.CAOA[COEFF.NCNP])
            {
               AOA = COEFF.CAOA[COEFF.NCNP];
            }

            SINAOA = HTE_sin(AOA);

            // A match needs CAOA[IK] < AOA <= CAOA[J], strict at the lower end.
            for (int i = 2; i <= COEFF.NCNP; i++)
            {
                J = i;
                IK = i - 1;

                if (AOA > COEFF.CAOA[IK] && AOA <= COEFF.CAOA[J])
                {
                    SF = (AOA - COEFF.CAOA[IK]) / (COEFF.CAOA[J] - COEFF.CAOA[IK]);
                    CAMNPA = COEFF.CNPT[IK] + SF * (COEFF.CNPT[J] - COEFF.CNPT[IK]);
                    break;
                }
            }

            // CX0 is scaled by CDFF, the axial form factor from the inputs; CNA, CLP and CLD use
            // their own factors, which HTE_Initialize sets to 1.
            CX0 = COEFF.CX0T * COEFF.CDFF;
            CX2 = CX0INT + CX2INT * SSET4.AEPSQ;
            // Yaw-dependent terms grow with AEPSQ, and the moment coefficient also with its
            // square.
            CNA = CNAINT * COEFF.CNAFF + CNA3INT * SSET4.AEPSQ;
            CNQ = CNQINT;
            CYPA = CYPAINT;
            CMA = CMAINT + CMA3INT * SSET4.AEPSQ + CMA5INT * SSET4.AEPSQ * SSET4.AEPSQ;
            CMQ = CMQINT + CMQ2INT * SSET4.AEPSQ;
            // Magnus coefficient per unit sine of the angle of attack.
            CNPA = CAMNPA / SINAOA;
            CLP = CLPINT * COEFF.CLPFF;
            CLD = CLDINT * COEFF.CLDFF;

            // Thrust-phase axial coefficient, only during a burn and chosen by IFORE.
            // HTE_Initialize leaves ITHR at 0, so in these analyses this branch is not taken and
            // CXF stays as passed in.
            if (ROCKET.ITHR > 0 && ROCKET.TT >= ROCKET.BON && ROCKET.TT <= ROCKET.BOFF)
            {
                if (ROCKET.IFORE == 1)
                {
                    CXF = COEFF.CX0T * COEFF.CXFFF;
                }
                if (ROCKET.IFORE == 2)
                {
                    CXF = CXFINT * COEFF.CXFFF;
                }
                if (ROCKET.IFORE == 3)
                {
                    CXF = 0.0F;
                }
            }



            return HTE_Status.HTE_Valid;
        }

        #endregion Aero4D

        #region Atmos4D
        /// <summary>
        /// Atmospheric state at height ZZ in metres from the ATMOS table: pressure PMB in
        /// millibars, temperature TK in kelvin, wind components, density RHO in kg/m³ and speed of
        /// sound AS in m/s. Inside the table it interpolates linearly between bracketing levels and
        /// lowers density for humidity; outside it uses the nearest end level and skips the
        /// humidity correction. Vertical wind is always zero. Always returns HTE_Valid.
        /// </summary>
        public static HTE_Status
        Atmos4D(float ZZ,
                ref float AS,
                ref float RHO,
                ref float VWXE,
                ref float VWYE,
                ref float VWZE,
                ref float PMB,
                ref float TK,
                ATMOS ATMOS)
        {
            float SF;
            float RH;
            float Rp;
            float PVAP;
            int I = 0;
            /*
              Atmospheric Table Lookup
            */
            for (int i = 2; i <= ATMOS.IMET; i++)
            {
                I = i;
                int II = i - 1;
                // Bracket (ZALT[i - 1], ZALT[i]]; the levels must ascend.
                if (ZZ > ATMOS.ZALT[II] && ZZ <= ATMOS.ZALT[I])
                {
                    SF = (ZZ - ATMOS.ZALT[II]) /
                         (ATMOS.ZALT[I] - ATMOS.ZALT[II]);
                    PMB = ATMOS.PMBAR[II] + SF *
                          (ATMOS.PMBAR[I] - ATMOS.PMBAR[II]);
                    TK = ATMOS.TEMPK[II] + SF *
                          (ATMOS.TEMPK[I] - ATMOS.TEMPK[II]);
                    RH = ATMOS.RHUM[II] + SF *
                         (ATMOS.RHUM[I] - ATMOS.RHUM[II]);

                    VWXE = ATMOS.VWX[II] + SF *
                           (ATMOS.VWX[I] - ATMOS.VWX[II]);
                    VWYE = ATMOS.VWY[II] + SF *
                           (ATMOS.VWY[I] - ATMOS.VWY[II]);
                    VWZE = 0.0F;
                    // Humidity counts only above 10 percent. Vapour pressure comes from an
                    // empirical curve in the temperature converted to Fahrenheit, with only the
                    // constant term at or below 0 °F; Rp is the relative humidity as a fraction.
                    float T2 = (TK - 273.15F) * 1.8F + 32;
                    Rp = RH / 100.0F;
                    PVAP = 0.0F;
                    if (RH > 10.0F)
                    {
                        if (T2>0)
                        {
                            PVAP = Rp * (1.285F + 0.001693F * HTE_pow(T2, 2.245F));
                        }
                        else
                        {
                            PVAP = Rp * 1.285F;
                        }
                    }

                    // Ideal-gas density with the dry-air constant 287.053 J/(kg K); millibars are
                    // 100 Pa, hence 2.87053. Subtracting 0.379 times the vapour pressure lowers
                    // density for moist air. Example: 1013.25 mb at 288.15 K gives about 1.225
                    // kg/m³.
                    float factor = PMB - 0.379F * PVAP;
                    RHO = factor /
                          (2.87053F * TK);
                    // Speed of sound sqrt(1.4 * 287.053 * TK), about 340.3 m/s at 288.15 K.
                    AS = HTE_sqrt(1.4F * 287.053F * TK);
                    return HTE_Status.HTE_Valid;
                }
            }
            // Below the first level or above the last, the end level is used as it is.
            if (ZZ <= ATMOS.ZALT[1])
            {
                I = 1;
            }
            if (ZZ >= ATMOS.ZALT[ATMOS.IMET])
            {
                I = ATMOS.IMET;
            }

            PMB = ATMOS.PMBAR[I];
            TK = ATMOS.TEMPK[I];


            VWXE = ATMOS.VWX[I];
            VWYE = ATMOS.VWY[I];
            VWZE = 0.0F;
            RHO = PMB / (2.87053F * TK);
            AS = HTE_sqrt(1.4F * 287.053F * TK);

            return HTE_Status.HTE_Valid;
        }
        #endregion Atmos4D

        #region HTE_CheckMelvalioData

        /// <summary>
        /// Checks each input against a fixed range in the user's units, then converts the inputs in
        /// place to the units the solver uses. Every check runs and a later failure overwrites an
        /// earlier one, so the returned status names the last failed check, and conversion happens
        /// even when a check failed. Both unit options are decremented by one, so the caller's
        /// option numbers sit one above the HTE enum values compared everywhere afterward.
        /// </summary>
        public static HTE_Status HTE_CheckMelvalioData
        (HTE_UserInputParams HTE_Inputs,
         HTE_ProjParams HTE_ProjInputs
        )
        {

            HTE_Status HTE_Error;

            HTE_Error = HTE_Status.HTE_Valid;

            // Same range units as the main units: copied before both are decremented, so they end
            // up equal.
            if (HTE_Inputs.RangeUnitsOption == (int)HTE_RangeUnitsOption.Same)
            {
                HTE_Inputs.RangeUnitsOption = HTE_Inputs.UnitsOption;
            }

            // From here on every comparison with HTE_UnitsOption and HTE_RangeUnitsOption uses the
            // decremented values.
            HTE_Inputs.UnitsOption = HTE_Inputs.UnitsOption - 1;
            HTE_Inputs.RangeUnitsOption = HTE_Inputs.RangeUnitsOption - 1;
            // check inputs ranges
            if (HTE_Inputs.ZeroRange == 0)
            {
                // A zero range of 0 becomes 0.01 so the later divisions by the zero range stay
                // finite.
                HTE_Inputs.ZeroRange = 0.01f;
            }
            // English limits: velocity in ft/s, weight in grains, sight height in inches. The SI
            // branch uses m/s and centimetres; the weight limits match, and HTE_Initialize treats
            // weight as grains in both.
            if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.English)
            {
                if (HTE_Inputs.MuzzleVelocity < 100 ||
                    HTE_Inputs.MuzzleVelocity > 4600)
                {
                    HTE_Error = HTE_Status.HTE_MuzzleVel;
                }

                if (HTE_Inputs.ProjectileWeight < 5 ||
                    HTE_Inputs.ProjectileWeight > 1000)
                {
                    HTE_Error = HTE_Status.HTE_Weight;
                }

                if (HTE_Inputs.SightHeight < 0 ||
                    HTE_Inputs.SightHeight > 4)
                {
                    HTE_Error = HTE_Status.HTE_SiteHt;
                }

            }
            else
            {
                if (HTE_Inputs.MuzzleVelocity < 30 ||
                    HTE_Inputs.MuzzleVelocity > 1400)
                {
                    HTE_Error = HTE_Status.HTE_MuzzleVel;
                }

                if (HTE_Inputs.ProjectileWeight < 5 ||
                    HTE_Inputs.ProjectileWeight > 1000)
                {
                    HTE_Error = HTE_Status.HTE_Weight;
                }
 
                if (HTE_Inputs.SightHeight < 0 ||
                    HTE_Inputs.SightHeight > 10)
                {
                    HTE_Error = HTE_Status.HTE_SiteHt;
                }
            }
            // Range limits in yards or metres; 3828 yards is about 3500 m.
            if (HTE_Inputs.RangeUnitsOption == (int)HTE_RangeUnitsOption.Yards)
            {
                if (HTE_Inputs.MaximumRange < 5 ||
                    HTE_Inputs.MaximumRange > 3828.0F)
                {
                    HTE_Error = HTE_Status.HTE_MaxRange;
                }

                if (HTE_Inputs.Interval < 1 ||
                    HTE_Inputs.Interval > 3828.0F)
                {
                    HTE_Error = HTE_Status.HTE_Interval;
                }

                if (HTE_Inputs.ZeroRange < 0 ||
                    HTE_Inputs.ZeroRange > 3828.0F)
                {
                    HTE_Error = HTE_Status.HTE_ZeroRange;
                }

            }
            else
            {
                if (HTE_Inputs.MaximumRange < 4.572F ||
                    HTE_Inputs.MaximumRange > 3500.0F)
                {
                    HTE_Error = HTE_Status.HTE_MaxRange;
                }

                if (HTE_Inputs.Interval < 1 ||
                    HTE_Inputs.Interval > 3500.0F)
                {
                    HTE_Error = HTE_Status.HTE_Interval;
                }

                if (HTE_Inputs.ZeroRange < 0 ||
                    HTE_Inputs.ZeroRange > 3500.0F)
                {
                    HTE_Error = HTE_Status.HTE_ZeroRange;
                }

            }
            // English wind in mph, altitude in feet, pressure in inHg, temperature in °F, twist in
            // inches per turn and bore in inches; SI wind in km/h, altitude in metres, pressure in
            // mmHg, temperature in °C, twist and bore in millimetres.
            if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.English)
            {
                if (HTE_Inputs.ShootingAngle <  -65 ||
                    HTE_Inputs.ShootingAngle >  65)
                {
                    HTE_Error = HTE_Status.HTE_ShootAng;
                }

                if (HTE_Inputs.WindSpeed < 0 ||
                    HTE_Inputs.WindSpeed > 40)
                {
                    HTE_Error = HTE_Status.HTE_WindSpd;
                }

                if (HTE_Inputs.WindAngle < 0 ||
                    HTE_Inputs.WindAngle > 359)
                {
                    HTE_Error = HTE_Status.HTE_WindAng;
                }

                if (HTE_Inputs.Altitude < -650 ||
                    HTE_Inputs.Altitude > 30184)
                {
                    HTE_Error = HTE_Status.HTE_Altitude;
                }

                if (HTE_Inputs.AirPressure < 15 ||
                    HTE_Inputs.AirPressure > 40)
                {
                    HTE_Error = HTE_Status.HTE_Pressure;
                }
                if (HTE_Inputs.AirTemperature < -40 ||
                    HTE_Inputs.AirTemperature > 140)
                {
                    HTE_Error = HTE_Status.HTE_Temperature;
                }
                if (HTE_Inputs.Humidity < 0 ||
                    HTE_Inputs.Humidity > 100)
                {
                    HTE_Error = HTE_Status.HTE_Humidity;
                }

                // Only the twist's size is checked; a negative twist gives a negative spin in
                // HTE_Initialize.
                if (HTE_fabs(HTE_Inputs.GunBarrelTwist) <  4 ||
                    HTE_fabs(HTE_Inputs.GunBarrelTwist) > 20)
                {
                    HTE_Error = HTE_Status.HTE_GunTwist;
                }

                if (HTE_Inputs.GunBoreDiameter < 0.168f ||
                    HTE_Inputs.GunBoreDiameter >   0.5f)
                {
                    HTE_Error = HTE_Status.HTE_GunDiam;
                }
            }
            else
            {
                if (HTE_Inputs.ShootingAngle <  -65 ||
                    HTE_Inputs.ShootingAngle >  65)
                {
                    HTE_Error = HTE_Status.HTE_ShootAng;
                }

                if (HTE_Inputs.WindSpeed < 0 ||
                    HTE_Inputs.WindSpeed > 115)
                {
                    HTE_Error = HTE_Status.HTE_WindSpd;
                }

                if (HTE_Inputs.WindAngle < 0 ||
                    HTE_Inputs.WindAngle > 359)
                {
                    HTE_Error = HTE_Status.HTE_WindAng;
                }

                if (HTE_Inputs.Altitude < -198.12f ||
                    HTE_Inputs.Altitude >  9200)
                {
                    HTE_Error = HTE_Status.HTE_Altitude;
                }

                if (HTE_Inputs.AirPressure < 381 ||
                    HTE_Inputs.AirPressure > 1016)
                {
                    HTE_Error = HTE_Status.HTE_Pressure;
                }
                if (HTE_Inputs.AirTemperature < -40 ||
                    HTE_Inputs.AirTemperature > 60)
                {
                    HTE_Error = HTE_Status.HTE_Temperature;
                }
                if (HTE_Inputs.Humidity < 0 ||
                    HTE_Inputs.Humidity > 100)
                {
                    HTE_Error = HTE_Status.HTE_Humidity;
                }

                if (HTE_fabs(HTE_Inputs.GunBarrelTwist) <  101.6f ||
                    HTE_fabs(HTE_Inputs.GunBarrelTwist) > 508.0f)
                {
                    HTE_Error = HTE_Status.HTE_GunTwist;
                }

                if (HTE_Inputs.GunBoreDiameter < 4.32f ||
                    HTE_Inputs.GunBoreDiameter >   12.7f)
                {
                    HTE_Error = HTE_Status.HTE_GunDiam;
                }
            }
            // The axial form factor may vary drag by at most 10 percent either way.
            if (HTE_Inputs.AxialForceFormFactor < 0.9f ||
                HTE_Inputs.AxialForceFormFactor > 1.1f)
            {
                HTE_Error = HTE_Status.HTE_AxialFF;

            }
            // The stored DEFAULT zero angle is already in radians and is held to 2 degrees, as in
            // the analyses.
            if (HTE_Inputs.ZeroRangeOption == (int)HTE_ZeroRangeOption.DEFAULT)
            {
                if (HTE_Inputs.QEatZeroRange * 57.29578F > 2)
                {
                    HTE_Error = HTE_Status.HTE_QEatZeroRng;
                }
            }

            // Conversions start here. Ranges in yards become metres through 3 feet per yard over
            // 3.28084 feet per metre; 100 yd becomes 91.44 m.
            HTE_Inputs.MaximumRange = HTE_Inputs.MaximumRange;
            if (HTE_Inputs.RangeUnitsOption == (int)HTE_RangeUnitsOption.Yards)
            {
                HTE_Inputs.MaximumRange = HTE_Inputs.MaximumRange * 3.0F / 3.28084F;
            }

            HTE_Inputs.ZeroRange = HTE_Inputs.ZeroRange;
            if (HTE_Inputs.RangeUnitsOption == (int)HTE_RangeUnitsOption.Yards)
            {
                HTE_Inputs.ZeroRange = HTE_Inputs.ZeroRange * 3.0F / 3.28084F;
            }

            // Sight height to metres from centimetres or inches.
            if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.SI)
            {
                HTE_Inputs.SightHeight = HTE_Inputs.SightHeight / 100.0F;
            }
            if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.English)
            {
                HTE_Inputs.SightHeight = HTE_Inputs.SightHeight / 39.37008F;
            }
            // Angles from degrees to radians.
            HTE_Inputs.ShootingAngle = HTE_Inputs.ShootingAngle / 57.29578F;

            // Wind to m/s: km/h over 3.6, mph over 2.23694.
            if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.SI)
            {
                HTE_Inputs.WindSpeed = HTE_Inputs.WindSpeed / 3.6F;
            }
            if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.English)
            {
                HTE_Inputs.WindSpeed = HTE_Inputs.WindSpeed / 2.23694F;
            }

            HTE_Inputs.WindAngle = HTE_Inputs.WindAngle / 57.29578F;

            HTE_Inputs.Altitude = HTE_Inputs.Altitude;
            // English altitude from feet to metres; SI altitude is already in metres.
            if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.English)
            {
                HTE_Inputs.Altitude = HTE_Inputs.Altitude / 3.28084F;
            }

            // Pressure to millibars: inHg times 33.8639, or mmHg times 33.8639 / 25.4. Example:
            // 29.92 inHg is about 1013.2 mb.
            if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.English)
            {
                HTE_Inputs.AirPressure = HTE_Inputs.AirPressure * 33.8639F;
            }

            if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.SI)
            {
                HTE_Inputs.AirPressure = HTE_Inputs.AirPressure * 33.8639F / 25.4F;
            }

            HTE_Inputs.AirTemperature = HTE_Inputs.AirTemperature;
            // Fahrenheit to Celsius; SI temperature is already Celsius. Humidity stays in percent.
            if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.English)
            {
                HTE_Inputs.AirTemperature = (HTE_Inputs.AirTemperature - 32) / 1.8F;
            }

            HTE_Inputs.Humidity = HTE_Inputs.Humidity;

            return HTE_Error;
        }

        #endregion HTE_CheckMelvalioData

        #region Eom4

        /// <summary>
        /// Derivatives for one Runge-Kutta stage. Set4D first refreshes SSET4 from the state in
        /// DERIV.FF row 1; the accelerations then sum drag, lift (CNA) and Magnus (CYPA) terms
        /// resolved through the body orientation sines and cosines, plus thrust, minus the Coriolis
        /// terms and, vertically, gravity. Results go into row 2: position derivatives are the row
        /// 1 velocities, velocity derivatives these accelerations, and spin derivative PD. NIT goes
        /// to Set4D, where it chooses the yaw-damping interval.
        /// </summary>
        public static HTE_Status
        Eom4(int NIT,
             OLDNOW4 OLDNOW4,
             DERIV DERIV,
             SSET4 SSET4,
             ROCKET ROCKET,
             EARTHPARAM EARTHPARAM,
             PHY PHY,
             MISC MISC,
             ATMOS ATMOS,
             COEFF COEFF)
        {
            /*
               SUBROUTINE TO PERFORM EQUATIONS OF MOTION INTEGRATION
               NIT IS THE RUNGE-KUTTA STAGE (1 TO 4)
            */
            Set4D(NIT, OLDNOW4, DERIV, SSET4, ROCKET, EARTHPARAM, PHY, MISC, ATMOS, COEFF);
            /*
               Earth's rotation corrections to accelerations
            */
            if (MISC.ICORIOLIS > 0)
            {
                // Coriolis terms from the current velocity; when disabled, ACX, ACY and ACZ keep
                // the zeros HTE_Initialize set.
                ErthSpin(DERIV.FF[1, 4],
                         DERIV.FF[1, 5],
                         DERIV.FF[1, 6],
                         SSET4.CT,
                         SSET4.CS,
                         SSET4.ST,
                         SSET4.SS,
                         EARTHPARAM);
            }

            // With both yaw angles from Set4D at zero, VW and WW are zero and only drag along the
            // axis remains. QAOM is dynamic pressure times area over mass; QAP adds the spin ratio
            // for the Magnus term.
            float XDD =
            -SSET4.QAOM * SSET4.CXT4D * SSET4.CT * SSET4.CS +
             SSET4.QAOM * SSET4.CNA4D * (SSET4.VW / SSET4.BV * SSET4.SS - 
             SSET4.WW / SSET4.BV * SSET4.ST * SSET4.CS) -
             SSET4.QAP * SSET4.CYPA4D * (SSET4.WW / SSET4.BV * SSET4.SS +
             SSET4.VW / SSET4.BV * SSET4.ST * SSET4.CS) + 
             SSET4.THROM * SSET4.CT * SSET4.CS -
             EARTHPARAM.ACX;
 
            float YDD =
            -SSET4.QAOM * SSET4.CXT4D * SSET4.CT * SSET4.SS -
             SSET4.QAOM * SSET4.CNA4D * (SSET4.VW / SSET4.BV * SSET4.CS +
             SSET4.WW / SSET4.BV * SSET4.ST * SSET4.SS) +
             SSET4.QAP * SSET4.CYPA4D * (SSET4.WW / SSET4.BV * SSET4.CS -
             SSET4.VW / SSET4.BV * SSET4.ST * SSET4.SS) + SSET4.THROM * SSET4.CT * SSET4.SS -
             EARTHPARAM.ACY;

            float ZDD =
            SSET4.QAOM * SSET4.CXT4D * SSET4.ST -
             SSET4.QAOM * SSET4.CNA4D * (SSET4.WW / SSET4.BV * SSET4.CT) -
             SSET4.QAP * SSET4.VW / SSET4.BV * SSET4.CYPA4D * SSET4.CT -
             SSET4.THROM * SSET4.ST - MISC.G -EARTHPARAM.ACZ;

            // Spin rate: roll damping CLP times the spin ratio PDO2V plus the CLD term, each over
            // the axial inertia, plus any thrust torque.
            float PD =
            SSET4.CLP4D * SSET4.QA * PHY.D * SSET4.PDO2V / PHY.AIX + 
             SSET4.CLD4D * SSET4.QA * PHY.D / PHY.AIX + SSET4.THROIX;


            // Row 2 columns 4 to 7 hold the accelerations and the spin rate.
            DERIV.FF[2, 4] = XDD;
            DERIV.FF[2, 5] = YDD;
            DERIV.FF[2, 6] = ZDD;
            DERIV.FF[2, 7] = PD;
            // Position derivatives are the velocities of the current stage state.
            DERIV.FF[2, 1] = DERIV.FF[1, 4];
            DERIV.FF[2, 2] = DERIV.FF[1, 5];
            DERIV.FF[2, 3] = DERIV.FF[1, 6];

            return HTE_Status.HTE_Valid;
        }

        #endregion Eom4

        #region ErthSpin

        /// <summary>
        /// Earth-rotation terms for a velocity (XD, YD, ZD): AC* is the Coriolis acceleration, 2 WE
        /// times a cross product built from latitude and azimuth sines and cosines; AR* are
        /// velocity products over REQ; AP* are WE² REQ terms. Each group is also rotated into the
        /// U, V, W frame with the orientation sines and cosines. Results are stored in EARTHPARAM,
        /// from which Eom4 subtracts ACX, ACY and ACZ. Always returns HTE_Valid.
        /// </summary>
        public static HTE_Status
        ErthSpin(float XD,
                 float YD,
                 float ZD,
                 float CT,
                 float CS,
                 float ST,
                 float SS,
                 EARTHPARAM EARTHPARAM)
        {
            //  X,Y,Z Axis  Corrections

            EARTHPARAM.ACX = 2 * EARTHPARAM.WE * (-YD * EARTHPARAM.SL + ZD * EARTHPARAM.CLSA);
            EARTHPARAM.ACY = 2 * EARTHPARAM.WE * (XD * EARTHPARAM.SL - ZD * EARTHPARAM.CLCA);
            EARTHPARAM.ACZ = 2 * EARTHPARAM.WE * (-XD * EARTHPARAM.CLSA + YD * EARTHPARAM.CLCA);

            //  U,V,W Axis Corrections

            EARTHPARAM.ACU = EARTHPARAM.ACX * CT * CS + EARTHPARAM.ACY * CT * SS - EARTHPARAM.ACZ * ST;
            // Rotation of the X, Y, Z terms into the body frame.
            EARTHPARAM.ACV = -EARTHPARAM.ACX * SS + EARTHPARAM.ACY * CS;
            EARTHPARAM.ACW = EARTHPARAM.ACX * ST * CS + EARTHPARAM.ACY * ST * SS + EARTHPARAM.ACZ * CT;


            // Velocity products over the Earth radius.
            EARTHPARAM.ARX = 2 * XD * ZD / EARTHPARAM.REQ;
            EARTHPARAM.ARY = 2 * YD * ZD / EARTHPARAM.REQ;
            EARTHPARAM.ARZ = -(XD * XD) / EARTHPARAM.REQ;

            EARTHPARAM.ARU = EARTHPARAM.ARX * CT * CS + EARTHPARAM.ARY * CT * SS - EARTHPARAM.ARZ * ST;
            EARTHPARAM.ARV = -EARTHPARAM.ARX * SS + EARTHPARAM.ARY * CS;
            EARTHPARAM.ARW = EARTHPARAM.ARX * ST * CS + EARTHPARAM.ARY * ST * SS + EARTHPARAM.ARZ * CT;

            // Terms depending only on rotation rate, radius, latitude and azimuth, the same for
            // every call.
            EARTHPARAM.APX = EARTHPARAM.WE * EARTHPARAM.WE * EARTHPARAM.REQ * EARTHPARAM.CL * EARTHPARAM.SL * EARTHPARAM.CA;
            EARTHPARAM.APY = EARTHPARAM.WE * EARTHPARAM.WE * EARTHPARAM.REQ * EARTHPARAM.CL * EARTHPARAM.SL * EARTHPARAM.SA;
            EARTHPARAM.APZ = -EARTHPARAM.WE * EARTHPARAM.WE * EARTHPARAM.REQ * EARTHPARAM.CL * EARTHPARAM.CL;

            EARTHPARAM.APU = EARTHPARAM.APX * CT * CS + EARTHPARAM.APY * CT * SS - EARTHPARAM.APZ * ST;
            EARTHPARAM.APV = -EARTHPARAM.APX * SS + EARTHPARAM.APY * CS;
            EARTHPARAM.APW = EARTHPARAM.APX * ST * CS + EARTHPARAM.APY * ST * SS + EARTHPARAM.APZ * CT;


            return HTE_Status.HTE_Valid;
        }

        #endregion ErthSpin

        #region MathFunc

        /// <summary>
        /// Float wrappers over System.Math: each widens the argument to double and narrows the
        /// result back to float.
        /// </summary>
        public static float HTE_cos(float Value)
        {
            return (float)System.Math.Cos(Value);
        }

        public static float HTE_sin(float Value)
        {
            return (float)System.Math.Sin(Value);
        }

        public static float HTE_atan(float Value)
        {
            return (float)System.Math.Atan(Value);
        }

        public static float HTE_atan2(float Value1, float Value2)
        {
            // Takes y then x; atan2(0, 0) is 0.
            return (float)System.Math.Atan2(Value1, Value2);
        }
        /// <summary>
        /// NaN for arguments outside -1 to 1.
        /// </summary>
        public static float HTE_asin(float Value)
        {
            return (float)System.Math.Asin(Value);
        }
        public static float HTE_tan(float Value)
        {
            return (float)System.Math.Tan(Value);
        }
        public static float HTE_sqrt(float Value)
        {
            // NaN for a negative argument.
            return (float)System.Math.Sqrt(Value);
        }
        public static float HTE_fabs(float Value)
        {
            return (float)System.Math.Abs(Value);
        }
        public static float HTE_exp(float Value)
        {
            return (float)System.Math.Exp(Value);
        }
        /// <summary>
        /// NaN for a negative base with a fractional exponent.
        /// </summary>
        public static float HTE_pow(float Value1, float Value2)
        {
            return (float)System.Math.Pow(Value1, Value2);
        }

        #endregion MathFunc

        #region FourMainFP

        /// <summary>
        /// Integrates one trajectory from the launch state in INIT until the first stop: slant
        /// range past MISC.SFINAL, time MISC.TFINAL, or a descent below MISC.ZFINAL. Rows go to
        /// RESULTS.TrajResData through WritePlo4: one for the launch state, one at each multiple of
        /// MISC.SPLO in slant range the flight passes (or each MISC.TPLT_L in time when SPLO is 0),
        /// and a final interpolated row at the stop. The row count restarts at zero, so a later
        /// call replaces the rows of an earlier one. Always returns HTE_Valid.
        /// </summary>
        public static HTE_Status
        FourMainFP(HTE_UserInputParams HTE_Inputs,
                       HTE_ProjParams HTE_ProjInputs,
                       HTE_OutputRows HTE_Outputs,
                       DERIV DERIV,
                       ROCKET ROCKET,
                       MISC MISC,
                       INIT INIT,
                       PHY PHY,
                       OUT4D OUT4D,
                       ATMOS ATMOS,
                       OLDNOW4 OLDNOW4,
                       SSET4 SSET4,
                       COEFF COEFF,
                       EARTHPARAM EARTHPARAM,
                       RESULTS RESULTS)
        {
            int M;
            // IZFLAG records whether the path has ever been above ZFINAL, which decides how a
            // descent stop interpolates.
            int IZFLAG = 0;
            // IPPHI is the time-step phase for thrust: 0 before a burn window, 1 inside it, 2
            // after it; TimeStep4 runs again at each change.
            int IPPHI = 1;
            float FTPRT = 0.0F;
            float FT = 0.0F;
            float DT;
            float TSAVE;
            int IPTP;
            float dTPLT;
            float dTPRT;
            float RZ;
            float PZL;
            float SAVE;
            // Tolerance in metres on the final range stop.
            float DELT = 0.001F;
            /*
              Four Degree of Freedom Fixed Plane Program
            */
            MISC.IPLO_COUNT = 0;
            // Reset row counters so this run's rows start at 1.
            RESULTS.ICT_TrajResData = 0;

            // Seven integrated variables: FF row 1 holds x, y, z, the three velocity components
            // and spin; row 2 their derivatives; row 3 the copy Rung4D keeps.
            DERIV.NV = 7;
            for (int i = 1; i <= 15; i++)
            {
                for (int j = 1; j <= 4; j++)
                {
                    DERIV.FF[j, i] = 0.0F;
                }
            }

            // Phase 0 only with thrust; otherwise the run starts in phase 1 and moves to 2 after
            // the first step, since TOFF is 0.
            if (ROCKET.ITHR > 0)
            {
                IPPHI = 0;
            }
            // Sets the launch state, jump and yaw factors, and overwrites INIT.GAMI.
            Inc4D(INIT,
                  MISC,
                  SSET4,
                  ROCKET,
                  DERIV,
                  PHY,
                  OLDNOW4,
                  ATMOS,
                  COEFF);

            // TSAVE is the time origin of the current phase. Time is computed as TSAVE plus M
            // steps rather than by adding DLTT each step, which keeps rounding from piling up.
            TSAVE = DERIV.T;
            // Next print time and next row time, used when stations are by time.
            dTPRT = TSAVE + MISC.TPRT;
            dTPLT = TSAVE + MISC.TPLT_L;

            // With distance stations, the time counter is cleared and the first print station lies
            // one SPRT beyond the launch slant range.
            if (MISC.SPRT > 0.0F)
            {
                dTPRT = 0.0F;
                FTPRT = INIT.SLANTI + MISC.SPRT;
            }
            if (MISC.SPLO > 0.0F)
            {
                dTPRT = 0.0F;
                FTPRT = INIT.SLANTI + MISC.SPRT;
            }

            // Picks DLTT from the reference diameter and the output spacings.
            TimeStep4(PHY, ROCKET, DERIV, MISC);

            // Row 1 is the launch state before any step.
            WritePlo4(OLDNOW4,
                      DERIV,
                      SSET4,
                      ROCKET,
                      EARTHPARAM,
                      PHY,
                      MISC,
                      ATMOS,
                      COEFF,
                      INIT,
                      OUT4D,
                      RESULTS);

            M = 0;

            while(true)
            {

                // Keeps the pre-step state for Interp4.
                Save4D(OLDNOW4, DERIV, SSET4);

                Rung4D(OLDNOW4,
                       DERIV,
                       SSET4,
                       ROCKET,
                       EARTHPARAM,
                       PHY,
                       MISC,
                       ATMOS,
                       COEFF);

                // State after the step.
                var X = DERIV.FF[1, 1];
                var Y = DERIV.FF[1, 2];
                var Z = DERIV.FF[1, 3];
                var XD = DERIV.FF[1, 4];
                var YD = DERIV.FF[1, 5];
                var ZD = DERIV.FF[1, 6];
                var P = DERIV.FF[1, 7];

                M = M + 1;

                DERIV.T = TSAVE + DERIV.DLTT * M;

                OLDNOW4.TNOW = DERIV.T;
                OLDNOW4.XNOW = X;
                OLDNOW4.YNOW = Y;
                OLDNOW4.ZNOW = Z;

                // Once the path has been above ZFINAL, IZFLAG stays 1.
                if (Z > MISC.ZFINAL)
                {
                    IZFLAG = 1;
                }
                OLDNOW4.XDNOW = XD;
                OLDNOW4.YDNOW = YD;
                OLDNOW4.ZDNOW = ZD;
                OLDNOW4.PNOW = P;

                // PZL is the slant range from the launch point, used by the stations and the range
                // stop.
                RZ = Z - INIT.ZI;
                PZL = HTE_sqrt(X * X + Y * Y + RZ * RZ);

                // A descent below ZFINAL ends the run: if the path was never above ZFINAL the
                // current state is kept (time interpolation at the current time), otherwise the
                // state is interpolated by height at ZFINAL.
                if (Z < MISC.ZFINAL && ZD < 0.0F)
                {
                    if (IZFLAG == 0)
                    {
                        SAVE = DERIV.T;
                        IPTP = 1;
                        break;
                    }
                    
                    SAVE = MISC.ZFINAL;
                    IPTP = 2;
                    break;
                }

                // Time limit: final state interpolated at TFINAL.
                if (DERIV.T >= MISC.TFINAL)
                {
                    SAVE = MISC.TFINAL;
                    IPTP = 1;
                    break;
                 }

                // Range stop. Rows are first written for every remaining station more than DELT
                // short of SFINAL; the final interpolation at SFINAL follows after the loop.
                // Example: SFINAL 300 and SPLO 50 with stations up to 250 written gives a last row
                // at 300.
                if (PZL > MISC.SFINAL)
                {

                    while((MISC.SFINAL-DELT) > FT)
                    {
                        IPTP = 3;
                        SAVE = FT;
                        Interp4(IPTP, SAVE, DERIV, OLDNOW4, INIT, SSET4);

                        WritePlo4(OLDNOW4,
                                  DERIV,
                                  SSET4,
                                  ROCKET,
                                  EARTHPARAM,
                                  PHY,
                                  MISC,
                                  ATMOS,
                                  COEFF,
                                  INIT,
                                  OUT4D,
                                  RESULTS);

                        // FT is the next distance station.
                        FT = FT + MISC.SPLO;
                    }
                    SAVE = MISC.SFINAL;
                    IPTP = 3;
                    break;
                }

                // Writes a row for every station the step passed, each interpolated by slant range
                // between the saved and current states; a long step can pass several stations.
                if (MISC.SPLO > 0.0F)
                {
                    while (PZL > FT)
                    {
                        IPTP = 3;
                        SAVE = FT;
                        Interp4(IPTP, SAVE, DERIV, OLDNOW4, INIT, SSET4);

                        WritePlo4(OLDNOW4,
                                  DERIV,
                                  SSET4,
                                  ROCKET,
                                  EARTHPARAM,
                                  PHY,
                                  MISC,
                                  ATMOS,
                                  COEFF,
                                  INIT,
                                  OUT4D,
                                  RESULTS);

                        FT = FT + MISC.SPLO;
                    }
                }
                else
                {
                    // Time stations, used when SPLO is 0.
                    while (DERIV.T > dTPLT)
                    {
                        IPTP = 1;
                        SAVE = dTPLT;
                        Interp4(IPTP, SAVE, DERIV, OLDNOW4, INIT, SSET4);

                        WritePlo4(OLDNOW4,
                                  DERIV,
                                  SSET4,
                                  ROCKET,
                                  EARTHPARAM,
                                  PHY,
                                  MISC,
                                  ATMOS,
                                  COEFF,
                                  INIT,
                                  OUT4D,
                                  RESULTS);
                        dTPLT = dTPLT + MISC.TPLT_L;

                    }
                }

                // Print stations only advance their counters; Interp4 updates OLDNOW4's current
                // fields but no row is written.
                if (MISC.SPRT > 0)
                {

                    while (PZL > FTPRT)
                    {
                        IPTP = 3;
                        SAVE = FTPRT;
                        Interp4(IPTP, SAVE, DERIV, OLDNOW4, INIT, SSET4);
                        FTPRT = FTPRT + MISC.SPRT;
                    }
                }
                else
                {

                    while (DERIV.T > dTPRT)
                    {
                        IPTP = 1;
                        SAVE = dTPRT;
                        Interp4(IPTP, SAVE, DERIV, OLDNOW4, INIT, SSET4);
                        dTPRT = dTPRT + MISC.TPRT;
                    }
                }

                // Entering the thrust window: restart the step count from the current time and
                // choose a new step.
                if (IPPHI == 0 && ROCKET.ITHR > 0 && DERIV.T >= ROCKET.TON && DERIV.T <= ROCKET.TOFF)
                {
                    M = 0;
                    TSAVE = DERIV.T;
                    IPPHI = 1;

                    TimeStep4(PHY, ROCKET, DERIV, MISC);

                }

                // Leaving the thrust window restarts the step count again; without thrust this
                // happens after the first step, since TOFF is 0.
                if (IPPHI == 1)
                {
                    if (DERIV.T > ROCKET.TOFF)
                    {
                        M = 0;
                        TSAVE = DERIV.T;
                        IPPHI = 2;
                        TimeStep4(PHY, ROCKET, DERIV, MISC);
                    }
                }

            }

            // DT is the last written station. A final row is written unless SFINAL lies within
            // DELT of it; after a range stop SAVE is SFINAL, after a time or height stop it is the
            // value chosen there.
            DT = FT - MISC.SPLO;
            dTPRT = MISC.SFINAL - DT;
            if ( dTPRT <= -DELT || dTPRT >= DELT)
            {
                Interp4(IPTP, SAVE, DERIV, OLDNOW4, INIT, SSET4);

                WritePlo4(OLDNOW4,
                          DERIV,
                          SSET4,
                          ROCKET,
                          EARTHPARAM,
                          PHY,
                          MISC,
                          ATMOS,
                          COEFF,
                          INIT,
                          OUT4D,
                          RESULTS);
            }
            return HTE_Status.HTE_Valid;
        }

        #endregion FourMainFP

        #region TimeStep4

        /// <summary>
        /// Chooses the step DERIV.DLTT. A first value comes from the reference diameter in metres,
        /// smaller diameters getting smaller steps; during a burn it may drop to 1/100 of the burn
        /// time; it is then mapped down to 0.005, 0.01, 0.02, 0.05, 0.1, 0.2 or 0.25 s, capped by
        /// active time spacings and truncated to four decimals. Example: D = 0.00782 m gives 0.005
        /// s.
        /// </summary>
        public static HTE_Status
        TimeStep4(PHY PHY, ROCKET ROCKET, DERIV DERIV, MISC MISC)
        {
            float STEPFLAG = 0.0F;

            if (PHY.D < 0.0099F)
            {
                STEPFLAG = 0.005F;
            }

            if (PHY.D >= 0.0099F && PHY.D < 0.0149F)
            {
                STEPFLAG = 0.01F;
            }

            if (PHY.D >= 0.0149F && PHY.D < 0.0279F)
            {
                STEPFLAG = 0.02F;
            }

            if (PHY.D >= 0.0279F && PHY.D < 0.0549F)
            {
                STEPFLAG = 0.05F;
            }

            if (PHY.D >= 0.0549F && PHY.D < 0.0999F)
            {
                STEPFLAG = 0.1F;
            }

            if (PHY.D > 0.0999F)
            {
                STEPFLAG = 0.1F;
            }
            float RkDT = 0;

            if (ROCKET.ITHR > 0 && DERIV.T >= ROCKET.TON && DERIV.T <= ROCKET.TOFF)
            {
                RkDT = (ROCKET.BOFF - ROCKET.BON) / 100.0F;

                if (RkDT > 0 && RkDT < STEPFLAG)
                {
                    STEPFLAG = RkDT;
                }
            }

            // Bands map the candidate down to the next listed step.
            if (STEPFLAG >= 0.0F && STEPFLAG < 0.01F)
            {
                DERIV.DLTT = 0.005F;
            }

            if (STEPFLAG >= 0.01F && STEPFLAG < 0.02F)
            {
                DERIV.DLTT = 0.01F;
            }

            if (STEPFLAG >= 0.02F && STEPFLAG < 0.05F)
            {
                DERIV.DLTT = 0.02F;
            }

            if (STEPFLAG >= 0.05F && STEPFLAG < 0.1F)
            {
                DERIV.DLTT = 0.05F;
            }

            if (STEPFLAG >= 0.1F && STEPFLAG < 0.2F)
            {
                DERIV.DLTT = 0.1F;
            }

            if (STEPFLAG >= 0.2F && STEPFLAG < 0.25F)
            {
                DERIV.DLTT = 0.2F;
            }

            if (STEPFLAG >= 0.25F)
            {
                DERIV.DLTT = 0.25F;
            }

            // Time caps apply only when the matching distance spacing is 0; HTE_Initialize sets
            // both distance spacings from the interval.
            if (DERIV.DLTT > MISC.TPLT_L && MISC.SPLO == 0.0F)
            {
                DERIV.DLTT = MISC.TPLT_L;
            }

            if (DERIV.DLTT > MISC.TPRT && MISC.SPRT == 0.0F)
            {
                DERIV.DLTT = MISC.TPRT;
            }

            // Truncates toward zero to four decimals: 0.01234 becomes 123 / 10000 = 0.0123.
            int D2INT = (int)(10000.0F * DERIV.DLTT);

            DERIV.DLTT = (float)D2INT / 10000.0F;

            return HTE_Status.HTE_Valid;
        }

        #endregion TimeStep4

        #region Inc4D

        /// <summary>
        /// Builds the launch state. From INIT it derives body orientation and velocity, evaluates
        /// atmosphere and coefficients at the muzzle, applies the aerodynamic jump to the launch
        /// direction (replacing INIT.GAMI), sets the stability factor and initial yaw amplitudes in
        /// SSET4, stores the launch slant range, Mach and mean yaw in INIT, and loads position,
        /// velocity and spin into DERIV.FF row 1 and OLDNOW4. Always returns HTE_Valid.
        /// </summary>
        public static HTE_Status
        Inc4D(
                INIT INIT,
                MISC MISC,
                SSET4 SSET4,
                ROCKET ROCKET,
                DERIV DERIV,
                PHY PHY,
                OLDNOW4 OLDNOW4,
                ATMOS ATMOS,
                COEFF COEFF)
        {
            float XX = 0.0F;
            float YY = 0.0F;
            float ZZ = 0.0F;
            float U, V, W;
            float UD = 0.0F;
            float VD = 0.0F;
            float WD = 0.0F;
            float P = 0.0F;
            float PD = 0.0F;
            float AS = 0.0F;
            float RHO = 0.0F;
            float VWXE = 0.0F;
            float VWYE = 0.0F;
            float VWZE = 0.0F;
            float PMB = 0.0F;
            float TK = 0.0F;
            float CX0 = 0.0F;
            float CX2 = 0.0F;
            float CNA = 0.0F;
            float CNQ = 0.0F;
            float CYPA = 0.0F;
            float CMA = 0.0F;
            float CMQ = 0.0F;
            float CNPA = 0.0F;
            float CLP = 0.0F;
            float CLD = 0.0F;
            float CXF = 0.0F;
            /*
                Initializes 4 Degree of Freedom Integration
            */
            float S2G = HTE_sin(INIT.GAMI);
            float C2P = HTE_cos(INIT.PSIMI);
            float SWCH = S2G / C2P;

            // Body pitch and yaw from the launch elevation and azimuth; with THETMI, PSIMI and
            // DLTI zero from HTE_Initialize this gives THETI = -GAMI and PSII = 0.
            INIT.THETI = INIT.THETMI - HTE_asin(SWCH);

            S2G = HTE_sin(INIT.PSIMI);
            C2P = HTE_cos(INIT.GAMI);

            SWCH = S2G / C2P;
            INIT.PSII = INIT.DLTI + HTE_asin(SWCH);
            INIT.VEI = INIT.VMUZ;

            PHY.WGT = PHY.WGTIN;
            PHY.AIX = PHY.AIXIN;
            PHY.AIY = PHY.AIYIN;
            PHY.CGNOW = PHY.CGIN;

            SSET4.ST = HTE_sin(INIT.THETI);
            SSET4.CT = HTE_cos(INIT.THETI);
            SSET4.SS = HTE_sin(INIT.PSII);
            SSET4.CS = HTE_cos(INIT.PSII);

            ROCKET.TT = INIT.TI;
            DERIV.T = INIT.TI;
            XX = INIT.XI;
            YY = INIT.YI;
            ZZ = INIT.ZI;
            P = INIT.PI;
            SSET4.VE = INIT.VEI;
            // Earth-frame velocity from muzzle speed, elevation and azimuth; computed again
            // identically after the atmosphere call.
            U = SSET4.VE * HTE_cos(INIT.GAMI) * HTE_cos(INIT.DLTI);
            V = SSET4.VE * HTE_cos(INIT.GAMI) * HTE_sin(INIT.DLTI);
            W = SSET4.VE * HTE_sin(INIT.GAMI);

            // Speed of sound, density and wind at the launch height.
            Atmos4D(ZZ,
                    ref AS,
                    ref RHO,
                    ref VWXE,
                    ref VWYE,
                    ref VWZE,
                    ref PMB,
                    ref TK,
                    ATMOS);

            SSET4.HITVI = INIT.GAMI;
            SSET4.HITHI = INIT.DLTI;
            U = SSET4.VE * HTE_cos(INIT.GAMI) * HTE_cos(INIT.DLTI);
            V = SSET4.VE * HTE_cos(INIT.GAMI) * HTE_sin(INIT.DLTI);
            W = SSET4.VE * HTE_sin(INIT.GAMI);

            // Air-relative velocity rotated into the body frame. With no wind and the orientation
            // above, VW and WW are zero, so FIRE, AERODELTA and the jump below are zero; wind at
            // the muzzle makes them nonzero.
            float UW = U - VWXE;
            float VW = V - VWYE;
            float WW = W - VWZE;
            SSET4.UW = UW * SSET4.CT *
                       SSET4.CS + VW * SSET4.CT *
                       SSET4.SS - WW * SSET4.ST;
            SSET4.VW = -UW * SSET4.SS + VW * SSET4.CS;
            SSET4.WW = UW * SSET4.ST * SSET4.CS +
                       VW * SSET4.ST * SSET4.SS + WW * SSET4.CT;
            SSET4.BV = HTE_sqrt(SSET4.UW * SSET4.UW +
                                         SSET4.VW * SSET4.VW +
                                         SSET4.WW * SSET4.WW);

            float FIRE = HTE_asin(-SSET4.VW / SSET4.BV);
            float AERODELTA = HTE_atan2(SSET4.WW, SSET4.UW);

            // Squared yaw from the two air angles, clamped to AOASQMAX (0.25 from HTE_Initialize)
            // before the coefficient lookup.
            SSET4.AEPS2 = (AERODELTA * AERODELTA +
                           FIRE * FIRE);
            SSET4.AMACH = SSET4.BV / AS;
            SSET4.AEPSQ = SSET4.AEPS2;

            if (SSET4.AEPSQ > MISC.AOASQMAX)
            {
                SSET4.AEPSQ = MISC.AOASQMAX;
            }

            // Coefficients at the muzzle Mach and yaw.
            Aero4D(ref CX0,
                   ref CX2,
                   ref CNA,
                   ref CNQ,
                   ref CYPA,
                   ref CMA,
                   ref CMQ,
                   ref CNPA,
                   ref CLP,
                   ref CLD,
                   ref CXF,
                   SSET4,
                   COEFF,
                   ROCKET);

            SSET4.CMACG = CMA;

            /*
                Aerodynamic Jump at Launch
            */
            float CXT = CX0 + SSET4.AEPSQ * (CX2 + CNA);
            // Jump factor from lift, axial and moment coefficients; THETJ and PSIJ tilt the launch
            // direction in elevation and azimuth. QI and RI are zero from HTE_Initialize, so only
            // spin times the initial air angles contributes.
            float JUMPFAC = (CNA - CXT) / (CMA * PHY.WGT * PHY.D * PHY.D) * PHY.D / SSET4.BV;
            float THETJ = (-PHY.AIX * INIT.PI * FIRE - INIT.QI * PHY.AIY) * JUMPFAC;
            float PSIJ = (PHY.AIX * INIT.PI * AERODELTA - INIT.RI * PHY.AIY) * JUMPFAC;

            // IJUMP below 1 turns the jump off.
            if (MISC.IJUMP < 1)
            {
                THETJ = 0.0F;
                PSIJ = 0.0F;
            }

            // New azimuth and elevation after the jump; INIT.GAMI is replaced, so callers set it
            // again before the next run.
            float DELNEW = INIT.DLTI + HTE_asin(HTE_sin(PSIJ) / HTE_cos(INIT.GAMI));
            float GAMNEW = -THETJ + HTE_asin(HTE_sin(INIT.GAMI) / HTE_cos(PSIJ));
            INIT.GAMI = GAMNEW;

            W = HTE_sin(INIT.GAMI) * INIT.VEI;
            V = HTE_sin(DELNEW) * HTE_cos(INIT.GAMI) * INIT.VEI;
            U = HTE_cos(DELNEW) * HTE_cos(INIT.GAMI) * INIT.VEI;

            // Velocity goes into both the state in row 1 and the position derivatives in row 2.
            DERIV.FF[1, 4] = U;
            DERIV.FF[1, 5] = V;
            DERIV.FF[1, 6] = W;
            DERIV.FF[2, 1] = U;
            DERIV.FF[2, 2] = V;
            DERIV.FF[2, 3] = W;

            // Spin floored at 0.001 in magnitude so the stability factor never rests on zero spin.
            float SGPD = P;
            if (HTE_fabs(SGPD) < 0.001F)
            {
                SGPD = 0.001F;
            }
            // Gyroscopic stability 2 Ix² p² / (π Iy ρ Cma d³ V²).
            SSET4.SGYRO = 2.0F * PHY.AIX * PHY.AIX * SGPD * SGPD / (MISC.PIE * PHY.AIY * RHO * SSET4.CMACG * PHY.D * PHY.D * PHY.D * SSET4.BV * SSET4.BV);

            /*
            Aerodynamic Angle of Attack Precession/Nutation Factors
            */
            if (SSET4.SGYRO >= 0.0F && SSET4.SGYRO <= 1.0F)
            {
                // A factor from 0 to 1 gets fixed amplitudes, 0.5 for the fast mode and 0.001 for
                // the slow, with no yaw of repose.
                SSET4.AWF = 0.0F;
                SSET4.AWS = 0.0F;
                SSET4.AKF = 0.5F;
                SSET4.AKS = 0.001F;
                SSET4.AKR = 0.0F;

                // Yaw off replaces both amplitudes with 0.0005.
                if (MISC.IYAW == 0)
                {
                    SSET4.AKF = 0.0005F;
                    SSET4.AKS = 0.0005F;
                }

                if (MISC.IREP == 0)
                {
                    SSET4.AKR = 0.0F;
                }
            }
            else
            {
                // Otherwise the fast and slow modal frequencies come from the spin and the
                // overturning moment, and the initial amplitudes from the launch angular rates QI
                // and RI and the air angles, split between the two modes.
                SSET4.QA = 0.5F * RHO * SSET4.BV * SSET4.BV * PHY.AREA;
                float PHALF = INIT.PI * PHY.AIX / (2.0F * PHY.AIY);
                float ROOT = HTE_sqrt(PHALF * PHALF - SSET4.CMACG * SSET4.QA * PHY.D / PHY.AIY);
                float WFAST = PHALF + ROOT;
                float WSLOW = INIT.PI * PHY.AIX / PHY.AIY - WFAST;
                float KF1 = (-INIT.RI + WSLOW * AERODELTA) / (WFAST - WSLOW);
                float KF2 = (INIT.QI + WSLOW * FIRE) / (WFAST - WSLOW);
                float KS1 = (-INIT.RI + WFAST * AERODELTA) / (WSLOW - WFAST);
                float KS2 = (INIT.QI + WFAST * FIRE) / (WSLOW - WFAST);
                SSET4.AKF = HTE_sqrt(KF1 * KF1 + KF2 * KF2);
                SSET4.AKS = HTE_sqrt(KS1 * KS1 + KS2 * KS2);
                float CG = HTE_cos(INIT.GAMI);
                // Initial yaw of repose from gravity's turning of the path, the spin and the
                // overturning moment.
                SSET4.AKR = MISC.G * CG / INIT.VEI *
                            PHY.AIX * P /
                            (SSET4.QA * PHY.D * SSET4.CMACG);

                if (MISC.IYAW == 0)
                {
                    SSET4.AKF = 0.0005F;
                    SSET4.AKS = 0.0005F;
                }
                if (MISC.IREP == 0)
                {
                    SSET4.AKR = 0.0F;
                }
            }

            // Both amplitudes are limited to 0.002 through 0.5.
            if (SSET4.AKF < 0.002F)
            {
                SSET4.AKF = 0.002F;
            }
            if (SSET4.AKS < 0.002F)
            {
                SSET4.AKS = 0.002F;
            }
            if (SSET4.AKF > 0.5F)
            {
                SSET4.AKF = 0.5F;
            }
            if (SSET4.AKS > 0.5F)
            {
                SSET4.AKS = 0.5F;
            }

            // Launch state stored as the current point for output.
            OLDNOW4.TNOW = DERIV.T;
            OLDNOW4.XNOW = XX;
            OLDNOW4.YNOW = YY;
            OLDNOW4.ZNOW = ZZ;
            OLDNOW4.XDNOW = U;
            OLDNOW4.YDNOW = V;
            OLDNOW4.ZDNOW = W;
            OLDNOW4.PNOW = P;
            OLDNOW4.PDNOW = PD;
            OLDNOW4.AKSNOW = SSET4.AKS;
            OLDNOW4.AKFNOW = SSET4.AKF;

            // Launch slant range; the height difference is floored at 0.0001 m, so with the launch
            // at the origin this is 0.0001 m rather than zero.
            float RZ = OLDNOW4.ZNOW - INIT.ZI;
            if (HTE_fabs(RZ) < 0.0001F)
            {
                RZ = 0.0001F;
            }
            INIT.SLANTI = HTE_sqrt(OLDNOW4.XNOW * OLDNOW4.XNOW + OLDNOW4.YNOW * OLDNOW4.YNOW + RZ * RZ);
            INIT.AMACHI = SSET4.AMACH;
            float ABAR = HTE_sqrt(SSET4.AKF * SSET4.AKF + SSET4.AKS * SSET4.AKS + SSET4.AKR * SSET4.AKR);
            // Mean yaw angle from the three amplitudes.
            INIT.ABARI = HTE_asin(ABAR);

            // Launch state saved as the old state for the first interpolation.
            Save4D(OLDNOW4, DERIV, SSET4);

            // Row 2 accelerations and spin rate start at zero, since UD, VD, WD and PD stay at
            // their initial 0.
            DERIV.FF[1, 1] = XX;
            DERIV.FF[1, 2] = YY;
            DERIV.FF[1, 3] = ZZ;
            DERIV.FF[1, 4] = U;
            DERIV.FF[1, 5] = V;
            DERIV.FF[1, 6] = W;
            DERIV.FF[2, 4] = UD;
            DERIV.FF[2, 5] = VD;
            DERIV.FF[2, 6] = WD;
            DERIV.FF[1, 7] = P;
            DERIV.FF[2, 7] = PD;

            return HTE_Status.HTE_Valid;
        }

        #endregion Inc4D

        #region HTE_Initialize

        /// <summary>
        /// Fills the state objects from the converted inputs: constants, projectile size, mass and
        /// inertias, launch position and angles, Earth rotation and radius, muzzle velocity and
        /// spin from the barrel twist, output spacing and stop limits, aerodynamic tables, rocket
        /// settings with thrust off, and an atmosphere from Melvalio_Met_Generator with the same
        /// wind at every level. It also converts ZeroTargetDistance and ImpactHtAtZeroTargDist to
        /// metres. Always returns HTE_Valid.
        /// </summary>
        public static HTE_Status HTE_Initialize
        (HTE_UserInputParams HTE_Inputs,
         HTE_ProjParams HTE_ProjInputs,
         PHY PHY,
         INIT INIT,
         MISC MISC,
         EARTHPARAM EARTHPARAM,
         ROCKET ROCKET,
         DERIV DERIV,
         COEFF COEFF,
         THEAC THEAC,
         ATMOS ATMOS,
         RESULTS RESULTS
        )
        {

            HTE_Status HTE_Error;
            TempMet TempMet = new TempMet();
            int I;
            int FLG = 0;

            HTE_Error = HTE_Status.HTE_Valid;
            /*
               Initialize Boundary Layer Force Constants
            
               Melvalio Code is Setup for Full Aerodynamic Force Estimation
                    All BL Factors Fixed at 1
               Correct Aerodynamic Forces for Dynamic State Variables
            */
            MISC.IYAW = 1;
            // Yaw, jump and repose effects are all on; Set4D, Inc4D and SetOut4D branch on these
            // flags.
            MISC.IJUMP = 1;
            MISC.IREP = 1;
            /*
                Equation Of Motion Integration Constants
            */
            float G = 9.80665F;
            // Standard gravity in m/s² and angle conversion constants.
            float PIE = 3.1415927F;
            float RADDEG = 57.29578F;
            float DEGRAD = 1.0F / RADDEG;
            MISC.G = G;
            MISC.PIE = PIE;
            MISC.DEGRAD = DEGRAD;
            MISC.RADDEG = RADDEG;

            float TWOPIE = 2.0F * MISC.PIE;
            MISC.TWOPIE = TWOPIE;
            /*
                Initialize Projectile Parameters
            */
            float D = HTE_ProjInputs.RefDiameter;
            // Reference diameter in metres from the projectile data; AREA is its cross-section.
            PHY.D = D;

            float AREA = 0.25f * MISC.PIE * PHY.D * PHY.D;
            PHY.AREA = AREA;

            // Weight in grains to kilograms, 15432.358 grains per kilogram.
            float WGTIN = HTE_Inputs.ProjectileWeight / 15432.358F;
            PHY.WGTIN = WGTIN;

            float AIXIN = HTE_ProjInputs.AxialInertia;
            PHY.AIXIN = AIXIN;

            float AIYIN = HTE_ProjInputs.TransInertia;
            PHY.AIYIN = AIYIN;

            float CGIN = HTE_ProjInputs.CGPosition;
            PHY.CGIN = CGIN;

            // Burnout values equal launch values, so mass properties would not change even with
            // thrust.
            PHY.WGTBO = PHY.WGTIN;
            PHY.AIXBO = PHY.AIXIN;
            PHY.AIYBO = PHY.AIYIN;
            PHY.CGBO = PHY.CGIN;
            /*
                Asymmetric Installation Angles
            */
            PHY.CGOFF = 0.0F;
            PHY.TILTR = 0.0F;
            PHY.PHICG = 0.0F;
            PHY.PHITILT = 0.0F;
            /*
                Initial Launch Condition Inputs
            */
            INIT.TI = 0.0F;
            INIT.XI = 0.0F;
            INIT.YI = 0.0F;
            // Launch at the horizontal origin, at the input altitude in metres.
            INIT.ZI = HTE_Inputs.Altitude;

            INIT.GAMI = HTE_Inputs.ShootingAngle;
            MISC.AZYI = HTE_Inputs.ShootingAzimuth;
            INIT.DLTI = 0.0F;
            INIT.PHII = 0.0F;

            // Earth rotation rate in rad/s.
            EARTHPARAM.WE = 0.00007272f;
            EARTHPARAM.ELATITUDE = HTE_Inputs.EarthLatitude;
            EARTHPARAM.EAZMUTH = MISC.AZYI;

            EARTHPARAM.ACX = 0.0F;
            EARTHPARAM.ACY = 0.0F;
            EARTHPARAM.ACZ = 0.0F;
            EARTHPARAM.ACU = 0.0F;
            EARTHPARAM.ACV = 0.0F;
            EARTHPARAM.ACW = 0.0F;

            EARTHPARAM.ARX = 0.0F;
            EARTHPARAM.ARY = 0.0F;
            EARTHPARAM.ARZ = 0.0F;
            EARTHPARAM.ARU = 0.0F;
            EARTHPARAM.ARV = 0.0F;
            EARTHPARAM.ARW = 0.0F;

            EARTHPARAM.APX = 0.0F;
            EARTHPARAM.APY = 0.0F;
            EARTHPARAM.APZ = 0.0F;
            EARTHPARAM.APU = 0.0F;
            EARTHPARAM.APV = 0.0F;
            EARTHPARAM.APW = 0.0F;

            // Latitude and azimuth sines and cosines for ErthSpin; both values go straight into
            // sine and cosine, so they are taken as radians.
            EARTHPARAM.SL = HTE_sin(EARTHPARAM.ELATITUDE);
            EARTHPARAM.CL = HTE_cos(EARTHPARAM.ELATITUDE);
            EARTHPARAM.SA = HTE_sin(EARTHPARAM.EAZMUTH);
            EARTHPARAM.CA = HTE_cos(EARTHPARAM.EAZMUTH);
            EARTHPARAM.CLSA = EARTHPARAM.CL * EARTHPARAM.SA;
            EARTHPARAM.CLCA = EARTHPARAM.CL * EARTHPARAM.CA;


            float FT2M = 0.3048F;
            // Equatorial radius in metres (20925646 ft) reduced by the flattening times sin² of
            // the latitude; about 6.378e6 m at the equator.
            float REQE = 20925646.0F * FT2M;
            float FLATTENING = 0.0033528109F;

            EARTHPARAM.REQ = REQE * (1.0F - FLATTENING * EARTHPARAM.SL * EARTHPARAM.SL);

            INIT.THETMI = 0.0F;
            INIT.PSIMI = 0.0F;
            INIT.QI = 0.0F;
            INIT.RI = 0.0F;
            INIT.PI = 0.0F;

            float VMUZ = HTE_Inputs.MuzzleVelocity;
            // English muzzle velocity from ft/s to m/s; anything below 0.05 m/s in magnitude
            // becomes 0.05.
            if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.English)
            {
                VMUZ = HTE_Inputs.MuzzleVelocity / 3.28084F;
            }

            INIT.VEI = VMUZ;
            INIT.VMUZ = VMUZ;
            if (HTE_fabs(INIT.VEI) < 0.05f)
            {
                INIT.VEI = 0.05f;
                INIT.VMUZ = 0.05f;
            }

            // Twist in calibres per turn. PITCH300 times D equals TGTW times DIAMB, the twist
            // length in metres, and PTWFOR stays 1, so spin is 2π V over that length. Example: 10
            // in twist, 0.308 in bore, 2800 ft/s: length 0.254 m, 853.4 / 0.254 is about 3360
            // turns per second, about 21100 rad/s. Negative twist gives negative spin.
            float TGTW = HTE_Inputs.GunBarrelTwist / HTE_Inputs.GunBoreDiameter;

            float DIAM = HTE_Inputs.GunBoreDiameter / 1000F;
            if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.English)
            {
                DIAM = HTE_Inputs.GunBoreDiameter / 39.37008F;
            }

            float DIAMB = DIAM;

            float PTWFOR = 1.0F;
            float PITCH300 = TGTW * DIAMB / PHY.D;

            if (HTE_fabs(TGTW) < 50.0F && PTWFOR < 0.001F)
            {
                PTWFOR = 1.0F;
            }

            if (HTE_fabs(TGTW) >= 50.0F && PTWFOR < 0.001F)
            {
                PTWFOR = 0.001F;
            }

            if (HTE_fabs(INIT.PI) < 0.01f)
            {
                INIT.PI = 2.0F * MISC.PIE * INIT.VMUZ / (PITCH300 * PHY.D) * PTWFOR;
            }

            // Output interval to metres; it sets both the row spacing SPLO and the print spacing
            // SPRT, with the time spacings TPRT and TPLT_L at 0.
            float OUTINTRVL = HTE_Inputs.Interval;
            if (HTE_Inputs.RangeUnitsOption == (int)HTE_RangeUnitsOption.Yards)
            {
                OUTINTRVL = HTE_Inputs.Interval * 3.0F / 3.28084F;
            }
            MISC.SPRT = OUTINTRVL;
            MISC.TPRT = 0.0F;

            // IPLAN is fixed at 2, so distance spacing is used.
            int IPLAN = 2;
            float SPLO = OUTINTRVL;

            if (IPLAN == 1)
            {
                MISC.SPLO = 0.0F;
                MISC.TPLT_L = 0.0F;
            }
            else
            {
                MISC.SPLO = SPLO;
                MISC.TPLT_L = 0.0F;
            }


            MISC.IPLO_COUNT = 0;
            // A zero interval would switch to time printing every 1 s and clear SPRT.
            if (MISC.TPRT == 0 && MISC.SPRT == 0)
            {
                MISC.TPRT = 1;
            }

            if (MISC.TPRT > 0)
            {
                MISC.SPRT = 0.0F;
            }

            // Stop limits: 6000 s, a height of -3500 m, and 3500 m slant range; the analyses
            // replace SFINAL before each run.
            MISC.TFINAL = 6000.0F;
            MISC.ZFINAL = -3500.0F;
            MISC.SFINAL = 3500.0F;
            if (MISC.TFINAL == 0)
            {
                MISC.TFINAL = 6000.0F;
            }

            if (MISC.SFINAL == 0)
            {
                MISC.SFINAL = 900000.0F;
            }

            DERIV.DTSTEPS = 20.0F;

            // Yaw limit 0.5 rad; AOASQMAX is its square, 0.25.
            float AOALIM = 0.0F;
            if (AOALIM < 0.01f)
            {
                AOALIM = .5F;
            }

            MISC.AOASQMAX = AOALIM * AOALIM;
            /*
                Initialize Aerodynamic Coefficients
            */
            COEFF.CX0T = 0.0F;
            // NCX ends as the last index among the 30 whose Mach entry is positive, and never
            // below 2; each input array needs at least 30 entries.
            COEFF.NCX = 2;
            for (int i = 1; i <= 30; i++)
            {
                COEFF.CM[i] = HTE_ProjInputs.MachNo[i-1];
                if (COEFF.CM[i] > 0)
                {
                    COEFF.NCX = i;
                }

                COEFF.CXS[i] = HTE_ProjInputs.CX0[i-1];
                COEFF.CX2S[i] = HTE_ProjInputs.CX2[i-1];
                COEFF.CX4S[i] = 0.0F;
                COEFF.CNAS[i] = HTE_ProjInputs.CNa[i-1];
                COEFF.CNA3S[i] = 0.0F;
                COEFF.CNQS[i] = 0.0F;
                COEFF.CYPS[i] = HTE_ProjInputs.CYpa[i-1];
                COEFF.CYGS[i] = 0.0F;
                COEFF.CZGS[i] = 0.0F;
                COEFF.CZDS[i] = 0.0F;
                COEFF.CMAS[i] = HTE_ProjInputs.Cma[i-1];
                COEFF.CMA3S[i] = 0.0F;
                COEFF.CMA5S[i] = 0.0F;
                COEFF.CMQS[i] = HTE_ProjInputs.Cmq[i-1];
                COEFF.CMQ2S[i] = 0.0F;
                COEFF.CNGS[i] = 0.0F;
                COEFF.CMGS[i] = 0.0F;
                COEFF.CMDS[i] = 0.0F;
                COEFF.CNSS[i] = 0.0F;
                COEFF.CLPS[i] = HTE_ProjInputs.Clp[i-1];
                COEFF.CLDS[i] = 0.0F;
                COEFF.CLGS[i] = 0.0F;
                COEFF.CXFS[i] = 0.0F;
                // Eight Magnus columns, one for each angle in CAOA.
                COEFF.NCNP = 8;
                COEFF.CNPS[i, 1] = HTE_ProjInputs.Cnp00[i-1];
                COEFF.CNPS[i, 2] = HTE_ProjInputs.Cnp01[i-1];
                COEFF.CNPS[i, 3] = HTE_ProjInputs.Cnp02[i-1];
                COEFF.CNPS[i, 4] = HTE_ProjInputs.Cnp03[i-1];
                COEFF.CNPS[i, 5] = HTE_ProjInputs.Cnp04[i-1];
                COEFF.CNPS[i, 6] = HTE_ProjInputs.Cnp05[i-1];
                COEFF.CNPS[i, 7] = HTE_ProjInputs.Cnp75[i-1];
                COEFF.CNPS[i, 8] = HTE_ProjInputs.Cnp10[i-1];
            }
            // Angle-of-attack grid in radians: 0, 1, 2, 3, 4, 5, 7.5 and 10 degrees.
            COEFF.CAOA[1] = 0.0F;
            COEFF.CAOA[2] = .0174533F;
            COEFF.CAOA[3] = .0349066F;
            COEFF.CAOA[4] = .0523599F;
            COEFF.CAOA[5] = .0698132F;
            COEFF.CAOA[6] = .0872665F;
            COEFF.CAOA[7] = .1309F;
            COEFF.CAOA[8] = .174533F;
            // Only the axial form factor comes from the inputs; the others stay at 1.
            COEFF.CDFF = (float)HTE_Inputs.AxialForceFormFactor;
            COEFF.CNAFF = 1.0F;
            COEFF.CLPFF = 1.0F;
            COEFF.CLDFF = 1.0F;
            COEFF.CXFFF = 1.0F;
            COEFF.TRIM = 0.0F;
            COEFF.PHITRM = 0.0F;
            COEFF.XFIN = 0.0F;


            /*
               Rocket Boost Inputs
            */
            ROCKET.IFORE = 0;
            // IFORE becomes 1 and ITHR ends at 0, so the burn branches in Aero4D, Set4D, SetOut4D,
            // TimeStep4 and FourMainFP stay inactive.
            if (ROCKET.IFORE == 0)
            {
                ROCKET.IFORE = 1;
            }

            ROCKET.ITHR = 0;
            float YYZ;
            float PHITH;
            YYZ = 0;
            PHITH = 0;
            if (YYZ == 0 && PHITH == 0)
            {
                ROCKET.ITHR = 0;
            }

            if (ROCKET.ITHR > 0 && PHY.WGTBO < 0.000001F)
            {
                PHY.WGTBO = PHY.WGTIN;
            }

            if (ROCKET.ITHR > 0 && PHY.AIXBO < 1E-09F)
            {
                PHY.AIXBO = PHY.AIXIN;
            }

            if (ROCKET.ITHR > 0 && PHY.AIYBO < 1E-09F)
            {
                PHY.AIYBO = PHY.AIYIN;
            }

            if (ROCKET.ITHR > 0 && PHY.CGBO < 0.000001F)
            {
                PHY.CGBO = PHY.CGIN;
            }

            ROCKET.BON = 0.0F;
            ROCKET.BOFF = 0.0F;
            ROCKET.TON = 0.0F;
            ROCKET.TOFF = 0.0F;
            // A thrust window would open 0.25 s before burn start and close 0.25 s after burnout;
            // with ITHR 0, TON and TOFF stay 0.
            if (ROCKET.ITHR > 0)
            {
                ROCKET.TON = ROCKET.BON - 0.25F;
                if (ROCKET.TON < 0.0F)
                {
                    ROCKET.TON = 0.0F;
                }
                ROCKET.TOFF = ROCKET.BOFF + 0.25F;
            }
            ROCKET.THRFF = 1.0F;
            ROCKET.DLCXFF = 1.0F;
            ROCKET.TRAD = 0.0F;
            float TCANT = 0.0F;
            ROCKET.SCANT = HTE_sin(TCANT);
            ROCKET.CCANT = HTE_cos(TCANT);
            ROCKET.CGTHR = 0.0F;
            ROCKET.PHITH = 0.0F;
            ROCKET.ITAB = 0;
            ROCKET.ITHR = 0;
            /*
               Initialize Terminal Analysis Parameters
            */
            
            THEAC.XAC = 0.0F;
            // XAC is 0, so the azimuth override below does not apply.
            THEAC.VAC = 0.0F;
            THEAC.ZAC = 0.0F;
            THEAC.DIVED = 0.0F;
            var HEDV = 90.0F * MISC.DEGRAD;

            THEAC.HEADD = HEDV * MISC.RADDEG;
            THEAC.BANKD = 0.0F;
            THEAC.ALPD = 0.0F;
            THEAC.BETD = 0.0F;
            THEAC.GUNELD = 0.0F;
            THEAC.GUNAZD = 0.0F;
            if (THEAC.XAC != 0)
            {
                MISC.AZYI = THEAC.HEADD * MISC.DEGRAD;

            }

            // Builds the atmosphere from the converted altitude, pressure and temperature.
            Melvalio_Met_Generator(MISC.TWOPIE,
                                  MISC.AZYI,
                                  HTE_Inputs.Altitude,
                                  HTE_Inputs.AirPressure,
                                  HTE_Inputs.AirTemperature,
                                  HTE_Inputs.WindAngle,
                                  HTE_Inputs.WindSpeed,
                                  TempMet);

            // One ATMOS level per generated level: height in metres, temperature back to kelvin,
            // pressure in millibars.
            ATMOS.IMET = TempMet.MET_CT;

            for (I = 1; I <= ATMOS.IMET; I++)
            {
                ATMOS.ZALT[I] = TempMet.FTMet[I, 1];
                ATMOS.TEMPK[I] = TempMet.FTMet[I, 2] + 273.15F;
                ATMOS.PMBAR[I] = TempMet.FTMet[I, 3];
                // With FLG 0, NEWDIR reduces to the wind angle. The wind is the same at every
                // level: angle 0 gives VWX = -speed, air moving back toward the gun along x; 90
                // degrees gives VWY = +speed. Every level also gets the same humidity.
                var COMBDIR = HTE_Inputs.WindAngle + HTE_Inputs.ShootingAzimuth;
                var NEWDIR = COMBDIR - HTE_Inputs.ShootingAzimuth;
                if (FLG != 0)
                {
                    NEWDIR = COMBDIR - MISC.PIE / 2.0F;
                }
                ATMOS.VWX[I] = -HTE_Inputs.WindSpeed * HTE_cos(NEWDIR);
                ATMOS.VWY[I] = HTE_Inputs.WindSpeed * HTE_sin(NEWDIR);
                ATMOS.RHUM[I] = HTE_Inputs.Humidity;
            }
            // The Coriolis option also switches the curvature correction in AdjImpct.
            MISC.ICORIOLIS = HTE_Inputs.CoriolisOption;
            RESULTS.ICT_TrajResData = 0;

            // Zero target distance and its desired impact height converted to metres for the
            // iteration analysis.
            if (HTE_Inputs.RangeUnitsOption == (int)HTE_RangeUnitsOption.Yards)
            {
                HTE_Inputs.ZeroTargetDistance =
                HTE_Inputs.ZeroTargetDistance * 3.0F / 3.28084F;
            }

            if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.English)
            {
                HTE_Inputs.ImpactHtAtZeroTargDist =
                HTE_Inputs.ImpactHtAtZeroTargDist / 39.37008F;
            }
            if (HTE_Inputs.UnitsOption == (int)HTE_UnitsOption.SI)
            {
                HTE_Inputs.ImpactHtAtZeroTargDist =
                HTE_Inputs.ImpactHtAtZeroTargDist / 100.0F;
            }

            return HTE_Error;
        }

        #endregion HTE_Initialize

        #region Interp4

        /// <summary>
        /// Interpolates the state at a station between the old state in OLDNOW4 and the current
        /// state in DERIV.FF, writing OLDNOW4's NOW fields. ISW chooses the measure: 1 time, 2
        /// height, 3 slant range from the launch point; R is the fraction from old to new where it
        /// equals TEST, and any other ISW leaves R at 0, the old state. Example: old slant 95 m,
        /// new 105 m, TEST 100 gives R = 0.5. Always returns HTE_Valid.
        /// </summary>
        public static HTE_Status
        Interp4(int ISW,
                float TEST,
                DERIV DERIV,
                OLDNOW4 OLDNOW4,
                INIT INIT,
                SSET4 SSET4
        )
        {
            float DRMG;
            float SLANT;
            float XI;
            float YI;
            float ZI;
            float PI;
            float R = 0.0F;
            float R0;
            XI = DERIV.FF[1, 1];
            YI = DERIV.FF[1, 2];
            ZI = DERIV.FF[1, 3];
            PI = DERIV.FF[1, 7];
            // Each R is the old value minus TEST over the old value minus the new one.
            if (ISW == 1)
            {
                R = (OLDNOW4.TOLD - TEST) / (OLDNOW4.TOLD - DERIV.T);
            }

            if (ISW == 2)
            {
                R = (OLDNOW4.ZOLD - TEST) / (OLDNOW4.ZOLD - ZI);
            }
            if (ISW == 3)
            {
                R0 = OLDNOW4.ZOLD - INIT.ZI;
                DRMG = HTE_sqrt(OLDNOW4.XOLD * OLDNOW4.XOLD + OLDNOW4.YOLD * OLDNOW4.YOLD + R0 * R0);
                R0 = ZI - INIT.ZI;
                SLANT = HTE_sqrt(XI * XI + YI * YI + R0 * R0);
                R = (DRMG - TEST) / (DRMG - SLANT);
            }
            // The new end of velocities and spin rate is FF row 2, filled by Eom4 during the last
            // Runge-Kutta stage; amplitudes come from SSET4.
            OLDNOW4.TNOW = OLDNOW4.TOLD - R * (OLDNOW4.TOLD - DERIV.T);
            OLDNOW4.XNOW = OLDNOW4.XOLD - R * (OLDNOW4.XOLD - XI);
            OLDNOW4.YNOW = OLDNOW4.YOLD - R * (OLDNOW4.YOLD - YI);
            OLDNOW4.ZNOW = OLDNOW4.ZOLD - R * (OLDNOW4.ZOLD - ZI);
            OLDNOW4.XDNOW = OLDNOW4.XDOLD - R * (OLDNOW4.XDOLD - DERIV.FF[2, 1]);
            OLDNOW4.YDNOW = OLDNOW4.YDOLD - R * (OLDNOW4.YDOLD - DERIV.FF[2, 2]);
            OLDNOW4.ZDNOW = OLDNOW4.ZDOLD - R * (OLDNOW4.ZDOLD - DERIV.FF[2, 3]);
            OLDNOW4.PNOW = OLDNOW4.POLD - R * (OLDNOW4.POLD - PI);
            OLDNOW4.PDNOW = OLDNOW4.PDOLD - R * (OLDNOW4.PDOLD - DERIV.FF[2, 7]);
            OLDNOW4.AKFNOW = OLDNOW4.AKFOLD - R * (OLDNOW4.AKFOLD - SSET4.AKF);
            OLDNOW4.AKSNOW = OLDNOW4.AKSOLD - R * (OLDNOW4.AKSOLD - SSET4.AKS);

            return HTE_Status.HTE_Valid;
        }

        #endregion Interp4


        #region StdInit

        /// <summary>
        /// Loads the standard atmosphere into NonStd: 74 rows of altitude converted from feet to
        /// metres, pressure, and five temperature columns, reading elements 1 through 74 of each
        /// table by the same index. Returns 0.
        /// </summary>
        public static int StdInit(NonStd NonStd)
        {
            int I1;
            NonStd.NATM = 74;
            for (I1 = 1; I1 <= NonStd.NATM; I1++)
            {
                NonStd.ZSTD[I1] = StdInit_Z1[I1] * 0.3048F;
                NonStd.PSTD[I1] = StdInit_P1[I1];
                NonStd.TSTD[1, I1] = StdInit_T1[I1];
                NonStd.TSTD[2, I1] = StdInit_T2[I1];
                NonStd.TSTD[3, I1] = StdInit_T3[I1];
                NonStd.TSTD[4, I1] = StdInit_T4[I1];
                NonStd.TSTD[5, I1] = StdInit_T5[I1];
            }
            return 0;
        }
        #endregion StdInit

        #region StdInter
        /// <summary>
        /// Fits the standard table to the gun site. It finds the standard altitude where table
        /// pressure equals the gun pressure PRGUN, shifts the heights so that altitude lines up
        /// with the gun altitude ZMGUN, interpolates the five temperature columns at the gun, and
        /// blends the two columns bracketing the gun temperature TGUN into TEMP_C for every row.
        /// Pressures must decrease with row number. Returns 0.
        /// </summary>
        public static int StdInter
        (
            NonStd NonStd,
            Chk Chk
        )
        {
            int L1;
            int IE1;
            float PTST = 0;
            float PDIF;
            float ZSALT;
            float LPRESS;
            float TEST = 0.0F;
            int PSKEY = 0;
            int PALTKEY = 0;
            IE1 = NonStd.NATM - 1;
            PDIF = 0;
            for (L1 = 1; L1 <= IE1; L1++)
            {
                if (Chk.PRGUN == NonStd.PSTD[L1])
                {
                    PDIF = NonStd.ZSTD[L1];
                    break;
                }
                else if (Chk.PRGUN > NonStd.PSTD[L1 + 1] && Chk.PRGUN < NonStd.PSTD[L1])
                {
                    // LPRESS is negative inside a bracket, so PDIF moves up from row L1: a
                    // pressure 40 percent of the way from row L1 toward row L1 + 1 puts PDIF 40
                    // percent of the way up to the next altitude.
                    LPRESS = (Chk.PRGUN - NonStd.PSTD[L1]) / (NonStd.PSTD[L1] - NonStd.PSTD[L1 + 1]);
                    PDIF = NonStd.ZSTD[L1] + LPRESS * (NonStd.ZSTD[L1] - NonStd.ZSTD[L1 + 1]);
                    break;
                }
                else if (Chk.PRGUN == NonStd.PSTD[L1 + 1])
                {
                    PDIF = NonStd.ZSTD[L1 + 1];
                    break;
                }
            }
            // ZSALT is the pressure altitude minus the gun altitude; subtracting it gives heights
            // above sea level with the gun pressure at the gun altitude, and ZAGL gives heights
            // above the gun.
            ZSALT = PDIF - Chk.ZMGUN;
            for (L1 = 1; L1 <= NonStd.NATM; L1++)
            {
                NonStd.ZMSL[L1] = NonStd.ZSTD[L1] - ZSALT;
                NonStd.ZAGL[L1] = NonStd.ZMSL[L1] - Chk.ZMGUN;
                NonStd.PRESS[L1] = NonStd.PSTD[L1];
            }
            // PTST 0 is the gun level in ZAGL; the five temperatures there go into TC.
            PTST = 0.0F;
            for (L1 = 1; L1 <= IE1; L1++)
            {
                if (PTST == NonStd.ZAGL[L1])
                {
                    for (var I2 = 1; I2 <= 5; I2++)
                    {
                        NonStd.TC[I2] = NonStd.TSTD[I2, L1];
                    }
                    break;
                }
                else if (PTST > NonStd.ZAGL[L1] && PTST < NonStd.ZAGL[L1 + 1])
                {
                    float ZZ = (PTST - NonStd.ZAGL[L1]) / (NonStd.ZAGL[L1 + 1] - NonStd.ZAGL[L1]);
                    for (var I2 = 1; I2 <= 5; I2++)
                    {
                        NonStd.TC[I2] = NonStd.TSTD[I2, L1] + ZZ * (NonStd.TSTD[I2, L1 + 1] - NonStd.TSTD[I2, L1]);
                    }
                    break;
                }
                else if (PTST == NonStd.ZAGL[L1 + 1])
                {
                    for (var I2 = 1; I2 <= 5; I2++)
                    {
                        NonStd.TC[I2] = NonStd.TSTD[I2, L1 + 1];
                    }
                    break;
                }
            }
            // A gun temperature below the first column or above the last extrapolates from the
            // nearest two columns; otherwise TEST is the fraction between bracketing columns.
            // Example: TC values 10 and 20 with TGUN 15 give TEST 0.5. The search assumes the
            // columns increase at the gun level.
            if (Chk.TGUN < NonStd.TC[1])
            {
                TEST = (Chk.TGUN - NonStd.TC[1]) / (NonStd.TC[2] - NonStd.TC[1]);
                PSKEY = 1;
                PALTKEY = 2;
            }
            else if (Chk.TGUN > NonStd.TC[5])
            {
                TEST = (Chk.TGUN - NonStd.TC[4]) / (NonStd.TC[5] - NonStd.TC[4]);
                PSKEY = 4;
                PALTKEY = 5;
            }
            else
            {
                for (var I2 = 1; I2 <= 4; I2++)
                {
                    if (Chk.TGUN == NonStd.TC[I2])
                    {
                        TEST = 0.0F;
                        PSKEY = I2;
                        PALTKEY = I2 + 1;
                        break;
                    }
                    else if (Chk.TGUN > NonStd.TC[I2] && Chk.TGUN < NonStd.TC[I2 + 1])
                    {
                        TEST = (Chk.TGUN - NonStd.TC[I2]) / (NonStd.TC[I2 + 1] - NonStd.TC[I2]);
                        PSKEY = I2;
                        PALTKEY = I2 + 1;
                        break;
                    }
                    else if (Chk.TGUN == NonStd.TC[I2 + 1])
                    {
                        TEST = 1;
                        PSKEY = I2;
                        PALTKEY = I2 + 1;
                        break;
                    }
                }
            }
            // Every row's temperature is the same blend of the two chosen columns.
            for (L1 = 1; L1 <= NonStd.NATM; L1++)
            {
                NonStd.TEMP_C[L1] = NonStd.TSTD[PSKEY, L1] + TEST * (NonStd.TSTD[PALTKEY, L1] - NonStd.TSTD[PSKEY, L1]);
            }
            return 0;
        }

        #endregion StdInter

        #region StdTheMet
        /// <summary>
        /// Resamples the fitted table at 54 fixed heights above sea level, from -200 m up to 120000
        /// m with steps widening from 100 m to 5000 m, into TAtmos, converting temperature to
        /// kelvin. Heights below the first table row are extrapolated with the slopes of the first
        /// two rows. Returns 0.
        /// </summary>
        public static int StdTheMet
        (
            NonStd NonStd,
            Chk Chk,
            TAtmos TAtmos
        )
        {
            int L1;
            float ZSTP = 0.0F;
            float P1 = 0;
            float PDIF;
            float ZSALT;
            float LPRESS;
            float T11;
            float T1;
            float P2 = 0;
            int I2 = 0;
            L1 = NonStd.NATM - 1;
            // Pressure and temperature slopes per metre between the first two rows, for
            // extrapolating below row 1.
            ZSALT = NonStd.ZMSL[2] - NonStd.ZMSL[1];
            PDIF = (NonStd.PRESS[2] - NonStd.PRESS[1]) / ZSALT;
            LPRESS = (NonStd.TEMP_C[2] - NonStd.TEMP_C[1]) / ZSALT;
            /* STEP VALUES FOR ATMOSPHERIC TABLE */
            for (var I1 = 1; I1 <= 54; I1++)
            {
                // Levels 1-8 run from -200 to 500 m by 100, 9-14 from 750 to 2000 by 250, 15-17
                // from 2500 to 3500 by 500, 18-23 from 4000 to 9000 by 1000, 24-40 from 10000 to
                // 50000 by 2500, and 41-54 from 55000 to 120000 by 5000.
                if (I1 < 9)
                {
                    ZSTP = -200.0F + (I1 - 1) * 100.0F;
                }
                else if (I1 >= 9 && I1 < 15)
                {
                    ZSTP = 750.0F + 250.0F * (I1 - 9);
                }
                else if (I1 >= 15 && I1 < 18)
                {
                    ZSTP = 2500.0F + 500.0F * (I1 - 15);
                }
                else if (I1 >= 18 && I1 < 24)
                {
                    ZSTP = 4000.0F + 1000.0F * (I1 - 18);
                }
                else if (I1 >= 24 && I1 < 41)
                {
                    ZSTP = 10000.0F + 2500.0F * (I1 - 24);
                }
                else if (I1 >= 41)
                {
                    ZSTP = 55000.0F + 5000.0F * (I1 - 41);
                }

                for (I2 = 1; I2 <= L1; I2++)
                {
                    if (ZSTP < NonStd.ZMSL[1])
                    {
                        // Below row 1 the distance from row 1 (I2 is 1 at the first test)
                        // extrapolates along those slopes.
                        T11 = NonStd.ZMSL[I2] - ZSTP;
                        P2 = NonStd.PRESS[1] - PDIF * T11;
                        P1 = NonStd.TEMP_C[1] - LPRESS * T11;
                        break;
                    }
                    else if (ZSTP == NonStd.ZMSL[I2])
                    {
                        P2 = NonStd.PRESS[I2];
                        P1 = NonStd.TEMP_C[I2];
                        break;
                    }
                    else if (ZSTP > NonStd.ZMSL[I2] && ZSTP < NonStd.ZMSL[I2 + 1])
                    {
                        T1 = (ZSTP - NonStd.ZMSL[I2]) / (NonStd.ZMSL[I2 + 1] - NonStd.ZMSL[I2]);
                        P2 = NonStd.PRESS[I2] + T1 * (NonStd.PRESS[I2 + 1] - NonStd.PRESS[I2]);
                        P1 = NonStd.TEMP_C[I2] + T1 * (NonStd.TEMP_C[I2 + 1] - NonStd.TEMP_C[I2]);
                        break;
                    }
                    else if (ZSTP == NonStd.ZMSL[I2 + 1])
                    {
                        P2 = NonStd.PRESS[I2 + 1];
                        P1 = NonStd.TEMP_C[I2 + 1];
                        break;
                    }
                }
                // NAT ends as 54, the count of levels written.
                TAtmos.ZAT[I1] = ZSTP;
                TAtmos.TMPK[I1] = P1 + 273.15F;
                TAtmos.PBAR[I1] = P2;
                TAtmos.NAT = I1;
            }

            return 0;
        }

        #endregion StdTheMet

        #region Melvalio_Met_Generator
        /// <summary>
        /// Builds the site atmosphere with StdInit, StdInter and StdTheMet in that order, since
        /// each uses what the previous left in NonStd. TempMet gets one row per level: height in
        /// metres, temperature in Celsius, pressure in millibars, and wind components from the
        /// combined fire azimuth and wind angle, the same at every level. Returns 0.
        /// </summary>
        public static int Melvalio_Met_Generator
        (
            float TWOPIE,
            float AzimOfFire,
            float Altitude_HTE,
            float Pressure_HTE,
            float Temperature_HTE,
            float WindAngle_HTE,
            float WindSpeed_HTE,
            TempMet TempMet
        )
        {
            NonStd NonStd = new NonStd();
            Chk Chk = new Chk();
            TAtmos TAtmos = new TAtmos();

            float CombinedDir;

            Chk.PRGUN = Pressure_HTE;
            Chk.TGUN = Temperature_HTE;
            Chk.ZMGUN = Altitude_HTE;
            // The combined direction is reduced once by 2π when it reaches 2π; sine and cosine
            // below are unchanged by the reduction.
            CombinedDir = AzimOfFire + WindAngle_HTE;

            if (CombinedDir >= TWOPIE)
            {
                CombinedDir = CombinedDir - TWOPIE;
            }
            StdInit(NonStd);

            StdInter(NonStd, Chk);

            StdTheMet(NonStd, Chk, TAtmos);

            TempMet.MET_CT = TAtmos.NAT;

            // MET_CT rows, one per generated level.
            for (int I = 1; I <= TempMet.MET_CT; I++)
            {
                TempMet.FTMet[I, 1] = TAtmos.ZAT[I];
                TempMet.FTMet[I, 2] = TAtmos.TMPK[I] - 273.15F;
                TempMet.FTMet[I, 3] = TAtmos.PBAR[I];
                TempMet.FTMet[I, 4] = -WindSpeed_HTE * HTE_cos(CombinedDir);
                TempMet.FTMet[I, 5] = WindSpeed_HTE * HTE_sin(CombinedDir);
            }
            return 0;
        }

        #endregion Melvalio_Met_Generator

        #region Motor4D

        /// <summary>
        /// Thrust, extra axial coefficient and burn fraction at ROCKET.TT from the motor tables,
        /// interpolated in the interval (TIMRCK[k], TIMRCK[j]] and scaled by the form factors;
        /// outside the table all three become 0. BFRAC changes only when THEIMP exceeds 1. With
        /// ITAB 0 from HTE_Initialize the loop body never runs. Always returns HTE_Valid.
        /// </summary>
        public static HTE_Status
        Motor4D(ref float THRUST4,
                ref float DLCXT,
                ref float BFRAC,
                ROCKET ROCKET)
        {
            for (int I = 2; I <= ROCKET.ITAB; I++)
            {
                int j = I;
                int k = I - 1;
                if (ROCKET.TT > ROCKET.TIMRCK[k] && ROCKET.TT <= ROCKET.TIMRCK[j])
                {
                    float SF = (ROCKET.TT - ROCKET.TIMRCK[k]) / (ROCKET.TIMRCK[j] - ROCKET.TIMRCK[k]);
                    THRUST4
                    = (ROCKET.THRRCK[k] +
                       SF * (ROCKET.THRRCK[j] - ROCKET.THRRCK[k])) *
                       ROCKET.THRFF;
                    DLCXT
                    = (ROCKET.DLCX[k] +
                       SF * (ROCKET.DLCX[j] - ROCKET.DLCX[k])) *
                       ROCKET.DLCXFF;
                    if (ROCKET.THEIMP > 1)
                    {
                        BFRAC = ROCKET.THEFRAC[k] +
                                SF * (ROCKET.THEFRAC[j] - ROCKET.THEFRAC[k]);
                    }
                    return HTE_Status.HTE_Valid;
                }
            }

            DLCXT = 0.0F;
            THRUST4 = 0.0F;
            BFRAC = 0.0F;

            return HTE_Status.HTE_Valid;
        }

        #endregion Motor4D

        #region Rung4D

        /// <summary>
        /// One classical fourth-order Runge-Kutta step of size DLTT over the NV variables. Row 3
        /// keeps the start; each stage calls Eom4 for row 2, stores DLTT times it in FML, and sets
        /// row 1 to the start plus half of stage 1 or 2, or all of stage 3; after stage 4 row 1
        /// becomes start + (k1 + 2 k2 + 2 k3 + k4) / 6. ROCKET.TT follows the stage times t, t +
        /// h/2, t + h/2, t + h; DERIV.T is not advanced here. Always returns HTE_Valid.
        /// </summary>
        public static HTE_Status
        Rung4D(OLDNOW4 OLDNOW4,
               DERIV DERIV,
               SSET4 SSET4,
               ROCKET ROCKET,
               EARTHPARAM EARTHPARAM,
               PHY PHY,
               MISC MISC,
               ATMOS ATMOS,
               COEFF COEFF)
        {
            // Sized 5 by 16 so stages 1-4 and variables 1-15 can be indexed directly.
            float[,] FML = new float[5, 16];
            float FMM;
            // Start of the step, kept so each stage builds from the same point.
            for (int i = 1; i <= DERIV.NV; i++)
            {
                DERIV.FF[3, i] = DERIV.FF[1, i];
            }

            OLDNOW4.TNOW = DERIV.T;
            ROCKET.TT = DERIV.T;
            for (int k = 1; k <= 4; k++)
            {
                int ISUB = k;
                if (k == 2)
                {
                    ROCKET.TT = DERIV.T + 0.5F * DERIV.DLTT;
                }
                if (k == 3)
                {
                    ROCKET.TT = DERIV.T + 0.5F * DERIV.DLTT;
                }
                if (k == 4)
                {
                    ROCKET.TT = DERIV.T + DERIV.DLTT;
                }

                Eom4(ISUB,
                     OLDNOW4,
                     DERIV,
                     SSET4,
                     ROCKET,
                     EARTHPARAM,
                     PHY,
                     MISC,
                     ATMOS,
                     COEFF);

                for (int i = 1; i <= DERIV.NV; i++)
                {
                    FML[k, i] = DERIV.DLTT * DERIV.FF[2, i];
                }

                // Stages 1 and 2 feed a half-step state to the next stage.
                if (k < 3)
                {
                    FMM = 0.5F;

                    for (int i = 1; i <= DERIV.NV; i++)
                    {
                        DERIV.FF[1, i] = DERIV.FF[3, i] +
                                         FML[k, i] * FMM;
                    }
                } else if (k == 3) {

                    FMM = 1.0F;

                    for (int i = 1; i <= DERIV.NV; i++)
                    {
                        DERIV.FF[1, i] = DERIV.FF[3, i] +
                                         FML[k, i] * FMM;
                    }
                } else {

                    // Weighted combination of the four stages.
                    for (int i = 1; i <= DERIV.NV; i++)
                    {
                        DERIV.FF[1, i] = DERIV.FF[3, i] +
                            (FML[1, i] + 2 *
                              (FML[2, i] + FML[3, i]) + FML[4, i]) / 6;
                    }

                }
            }

            return HTE_Status.HTE_Valid;
        }

        #endregion Rung4D

        #region Save4D

        /// <summary>
        /// Copies the current state, its derivatives and the yaw amplitudes into OLDNOW4's old
        /// fields, the start point for Interp4. Always returns HTE_Valid.
        /// </summary>
        public static HTE_Status
        Save4D(OLDNOW4 OLDNOW4,
               DERIV DERIV,
               SSET4 SSET4)
        {
            OLDNOW4.TOLD = DERIV.T;
            OLDNOW4.XOLD = DERIV.FF[1, 1];
            OLDNOW4.YOLD = DERIV.FF[1, 2];
            OLDNOW4.ZOLD = DERIV.FF[1, 3];
            OLDNOW4.XDOLD = DERIV.FF[2, 1];
            OLDNOW4.YDOLD = DERIV.FF[2, 2];
            OLDNOW4.ZDOLD = DERIV.FF[2, 3];
            OLDNOW4.XDDOLD = DERIV.FF[2, 4];
            OLDNOW4.YDDOLD = DERIV.FF[2, 5];
            OLDNOW4.ZDDOLD = DERIV.FF[2, 6];
            OLDNOW4.POLD = DERIV.FF[1, 7];
            OLDNOW4.PDOLD = DERIV.FF[2, 7];
            OLDNOW4.AKFOLD = SSET4.AKF;
            OLDNOW4.AKSOLD = SSET4.AKS;

            return HTE_Status.HTE_Valid;
        }

        #endregion Save4D

        #region Set4D

        /// <summary>
        /// Coefficient state for one Runge-Kutta stage from DERIV.FF row 1: atmosphere at the
        /// current height, airspeed and Mach, dynamic pressure, spin ratio, coefficients, mass
        /// properties, total axial coefficient, stability, yaw-mode frequencies and amplitudes, yaw
        /// of repose, and body orientation, all into SSET4 for Eom4. The amplitudes AKF and AKS
        /// carry in SSET4 from stage to stage and step to step, each stage scaling the values the
        /// previous one left. Always returns HTE_Valid.
        /// </summary>
        public static HTE_Status
        Set4D
        (
             int NIT,
             OLDNOW4 OLDNOW4,
             DERIV DERIV,
             SSET4 SSET4,
             ROCKET ROCKET,
             EARTHPARAM EARTHPARAM,
             PHY PHY,
             MISC MISC,
             ATMOS ATMOS,
             COEFF COEFF
        )
        {
            float AS = 0.0F;
            float RHO = 0.0F;
            float VWXE = 0.0F;
            float VWYE = 0.0F;
            float VWZE = 0.0F;
            float PMB = 0.0F;
            float TK = 0.0F;
            float CX0 = 0.0F;
            float CX2 = 0.0F;
            float CNA = 0.0F;
            float CNQ = 0.0F;
            float CYPA = 0.0F;
            float CMA = 0.0F;
            float CMQ = 0.0F;
            float CNPA = 0.0F;
            float CLP = 0.0F;
            float CLD = 0.0F;
            float CXF = 0.0F;
            float VHORF = 0.0F;
            float VHORB = 0.0F;
            float DT = 0.0F;
            int CONTACT = 0;
            /*
                Set Equations of Motion Coefficient
            */
            if (MISC.IYAW == 0)
            {
                SSET4.AKS = 0.0005F;
                SSET4.AKF = 0.0005F;
            }
            if (MISC.IREP == 0)
            {
                SSET4.AKR = 0.0F;
            }
            // Amplitudes at entry; the damping below scales these.
            float AKFSAVE = SSET4.AKF;
            float AKSSAVE = SSET4.AKS;

            // Atmosphere at the stage height.
            Atmos4D(DERIV.FF[1, 3],
                    ref AS,
                    ref RHO,
                    ref VWXE,
                    ref VWYE,
                    ref VWZE,
                    ref PMB,
                    ref TK,
                    ATMOS);

            float VXEM = DERIV.FF[1, 4];
            float VYEM = DERIV.FF[1, 5];
            float VZEM = DERIV.FF[1, 6];
            float P = DERIV.FF[1, 7];
            SSET4.VE = HTE_sqrt(VXEM * VXEM + VYEM * VYEM + VZEM * VZEM);

            // Flight path elevation; its cosine enters the yaw of repose.
            float GAMTEMP = HTE_asin(VZEM / SSET4.VE);
            float CG = HTE_cos(GAMTEMP);

            // Air Relative Velocity

            float UW = VXEM - VWXE;
            float VW = VYEM - VWYE;
            float WW = VZEM - VWZE;
            // Airspeed relative to the wind.
            SSET4.BV = HTE_sqrt(UW * UW + VW * VW + WW * WW);

            // Mach Number
            SSET4.AMACH = SSET4.BV / AS;

            // QA is dynamic pressure times area; QAOM that per unit mass; PDO2V spin times
            // diameter over twice the airspeed; QAP their product for the Magnus force.
            SSET4.QA = 0.5F * RHO * SSET4.BV * SSET4.BV * PHY.AREA;
            SSET4.QAOM = SSET4.QA / PHY.WGT;
            SSET4.PDO2V = P * PHY.D / (2.0F * SSET4.BV);
            SSET4.QAP = SSET4.QAOM * SSET4.PDO2V;

            // Aerodynamic Angle of Attack Factors

            float YSA = SSET4.AKF * SSET4.AKF + SSET4.AKS * SSET4.AKS;

            // DBSQT includes AKR as left by the previous stage, or zero when SetOut4D ran last,
            // before AKR is recomputed below.
            SSET4.DBSQT = YSA + SSET4.AKR * SSET4.AKR;
            SSET4.AEPS2 = SSET4.DBSQT;
            SSET4.AEPSQ = SSET4.AEPS2;
            if (SSET4.AEPSQ > MISC.AOASQMAX)
            {
                SSET4.AEPSQ = MISC.AOASQMAX;
            }

            Aero4D(ref CX0,
                   ref CX2,
                   ref CNA,
                   ref CNQ,
                   ref CYPA,
                   ref CMA,
                   ref CMQ,
                   ref CNPA,
                   ref CLP,
                   ref CLD,
                   ref CXF,
                   SSET4,
                   COEFF,
                   ROCKET);

            // Mass properties start at launch values each stage and are blended toward burnout
            // during a burn or set to burnout after it; with ITHR 0 the launch values stay.
            SSET4.THROM = 0.0F;
            SSET4.THROIX = 0.0F;
            PHY.WGT = PHY.WGTIN;
            PHY.AIX = PHY.AIXIN;
            PHY.AIY = PHY.AIYIN;
            PHY.CGNOW = PHY.CGIN;
            SSET4.CMACG = CMA;
            float CMQM = CMQ;
            float CNPAM = CNPA;
            float THRUSTFD = 0.0F;

            // Burn in progress
            if (ROCKET.ITHR > 0 && ROCKET.TT >= ROCKET.BON && ROCKET.TT <= ROCKET.BOFF)
            {
                // Burn fraction by time, which Motor4D replaces when a thrust table exists.
                float BRES = (ROCKET.TT - ROCKET.BON) / (ROCKET.BOFF - ROCKET.BON);
                float THRUSTTT = 0.0F;
                if (ROCKET.ITAB >= 2)
                {
                    Motor4D(ref THRUSTTT,
                            ref THRUSTFD,
                            ref BRES,
                            ROCKET);
                }
                PHY.WGT = PHY.WGTIN + BRES * (PHY.WGTBO - PHY.WGTIN);
                PHY.AIX = PHY.AIXIN + BRES * (PHY.AIXBO - PHY.AIXIN);
                PHY.AIY = PHY.AIYIN + BRES * (PHY.AIYBO - PHY.AIYIN);
                PHY.CGNOW = PHY.CGIN + BRES * (PHY.CGBO - PHY.CGIN);
                // A centre-of-gravity shift moves the moment coefficients by the force terms times
                // the shift in calibres.
                SSET4.CMACG = CMA + CNA * (PHY.CGNOW - PHY.CGIN) / PHY.D;
                CMQM = CMQ + CNQ * (PHY.CGNOW - PHY.CGIN) / PHY.D;
                CNPAM = CNPA - CYPA * (PHY.CGNOW - PHY.CGIN) / PHY.D;
                SSET4.THROM = ROCKET.CCANT * THRUSTTT / PHY.WGT;
                SSET4.THROIX = ROCKET.SCANT * ROCKET.TRAD *
                               THRUSTTT / PHY.AIX;
            }

            // Burn Now Out
            if (ROCKET.ITHR > 0 && ROCKET.TT > ROCKET.BOFF)
            {
                PHY.WGT = PHY.WGTBO;
                PHY.AIX = PHY.AIXBO;
                PHY.AIY = PHY.AIYBO;
                PHY.CGNOW = PHY.CGBO;
                SSET4.CMACG =
                    CMA + CNA * (PHY.CGNOW - PHY.CGIN) / PHY.D;
                CMQM =
                    CMQ + CNQ * (PHY.CGNOW - PHY.CGIN) / PHY.D;
                CNPAM =
                     CNPA - CYPA * (PHY.CGNOW - PHY.CGIN) / PHY.D;
                SSET4.THROM = 0.0F;
                SSET4.THROIX = 0.0F;
            }

            // Total Axial Force
            float CXT4D =
               CX0 + SSET4.DBSQT * CX2 + YSA * CNA;

            // CXT4D is zero-yaw drag plus the squared-yaw drag term plus lift on the modal yaw;
            // during a burn IFORE swaps in CXF or adds the motor term.
            if (ROCKET.ITHR > 0 && ROCKET.TT >= ROCKET.BON && ROCKET.TT <= ROCKET.BOFF)
            {
                if (ROCKET.IFORE == 1)
                {
                    CXT4D =
                        CXF + SSET4.DBSQT * CX2 + YSA * CNA;
                }

                if (ROCKET.IFORE == 2)
                {
                    CXT4D =
                        CXF + SSET4.DBSQT * CX2 + YSA * CNA;
                }

                if (ROCKET.IFORE == 3)
                {
                    CXT4D = CXT4D + THRUSTFD;
                }
            }

            VHORF = 0.0F;
            VHORB = 0.0F;

            // Spin floor as in Inc4D.
            float SGPD = P;
            if (HTE_fabs(SGPD) < 0.001F)
            {
                SGPD = 0.001F;
            }

            SSET4.SGYRO = 2.0F * PHY.AIX * PHY.AIX * SGPD * SGPD /
                (MISC.PIE * PHY.AIY * RHO *
                 SSET4.CMACG * PHY.D * PHY.D * PHY.D * SSET4.BV * SSET4.BV);

            // A factor from 0 to 1 resets the amplitudes to fixed values with no repose. Other
            // values, including negative ones from a negative CMACG, take the modal branch.
            if (SSET4.SGYRO >= 0.0F && SSET4.SGYRO <= 1.0F)
            {
                SSET4.AWF = 0.0F;
                SSET4.AWS = 0.0F;
                SSET4.AKF = 0.5F;
                SSET4.AKS = 0.001F;
                SSET4.AKR = 0.0F;


                if (MISC.IYAW == 0)
                {
                    SSET4.AKF = 0.0005F;
                    SSET4.AKS = 0.0005F;
                }

                if (MISC.IREP == 0)
                {
                    SSET4.AKR = 0.0F;
                }

            }
            else
            {
                // CONV = sqrt(1 - 1/SGYRO); the fast and slow frequencies per metre are half the
                // spin-inertia ratio over airspeed times 1 ± CONV. Example: SGYRO 2 gives CONV of
                // about 0.707.
                float CONV = HTE_sqrt(1.0F - 1.0F / SSET4.SGYRO);
                float ONEOCONV = 1.0F / CONV;
                SSET4.AWF = 0.5F * P / SSET4.BV * PHY.AIX / PHY.AIY * (1.0F + CONV);
                SSET4.AWS = 0.5F * P / SSET4.BV * PHY.AIX / PHY.AIY * (1.0F - CONV);
                // First repose estimate, clamped to plus or minus 0.5.
                SSET4.AKR = MISC.G * CG / SSET4.VE *
                            PHY.AIX * P / (SSET4.QA * PHY.D * SSET4.CMACG);

                if (SSET4.AKR > 0.5F)
                {
                    SSET4.AKR = 0.5F;
                }
                if (SSET4.AKR < -0.5F)
                {
                    SSET4.AKR = -0.5F;
                }
                if (SSET4.AKF < 0.002F)
                {
                    SSET4.AKF = 0.002F;
                }
                if (SSET4.AKS < 0.002F)
                {
                    SSET4.AKS = 0.002F;
                }
                if (SSET4.AKF > 0.5F)
                {
                    SSET4.AKF = 0.5F;
                }
                if (SSET4.AKS > 0.5F)
                {
                    SSET4.AKS = 0.5F;
                }

                if (MISC.IYAW == 0)
                {
                    SSET4.AKS = 0.0005F;
                    SSET4.AKF = 0.0005F;
                }

                if (MISC.IREP == 0)
                {
                    SSET4.AKR = 0.0F;
                }
                /* Yawing moment terms */
                SSET4.AKR = HTE_fabs(MISC.G * CG / SSET4.VE) * PHY.AIX * P / (SSET4.QA* PHY.D * SSET4.CMACG);
                // AKR above is recomputed from the gravity term's magnitude, without the clamp.
                // CONTACT is -1 for a non-negative moment coefficient and +1 for a negative one,
                // and sets the sign of both yaw components.
                if(SSET4.CMACG >= 0.0F)
                {
                    CONTACT = -1;
                }
                
                if(SSET4.CMACG < 0)
                {
                    CONTACT = 1;
                }

                // VHORF, the vertical yaw component, is AKR scaled by the Magnus-to-moment ratio
                // times the spin ratio; VHORB is the horizontal part, chosen so the two combine to
                // AKR.
                VHORF = SSET4.AKR * (HTE_fabs(CNPA) * SSET4.PDO2V / SSET4.CMACG) * CONTACT;
                if (MISC.IYAW == 0)
                {
                    VHORF = 0.0F;
                }

                VHORB = HTE_sqrt(SSET4.AKR * SSET4.AKR
                        - VHORF * VHORF) * CONTACT;

                SSET4.AKR = HTE_sqrt(VHORF * VHORF + VHORB * VHORB);
                // Large repose while descending (AKR above 0.7, vertical velocity negative) is
                // compressed: ZFPR = 1.15 - AKR and the horizontal component becomes ZFPR⁴ * AKR.
                // Example: AKR 0.8 gives 0.35⁴ * 0.8, about 0.012. The slow amplitude's starting
                // value is also replaced by AKR / sqrt(ZFPR).
                if (MISC.IYAW > 0 && SSET4.AKR > 0.7F && VZEM < 0.0F)
                {
                    float ZFPR = 1.15F - SSET4.AKR;
                    float SQRZFPR = HTE_sqrt(ZFPR);
                    float QQ = ZFPR * ZFPR * ZFPR * ZFPR;

                    AKSSAVE = SSET4.AKR / SQRZFPR;
                    VHORB = QQ * SSET4.AKR * CONTACT;
                    SSET4.AKR = HTE_fabs(VHORB);

                }

                // Damping rates of the fast and slow modes per metre of travel from lift, pitch
                // damping and Magnus; U0 is ρ A / (4 m).
                float KONST_1 = PHY.WGT * PHY.D * PHY.D / PHY.AIX;
                float KONST_2 = PHY.WGT * PHY.D * PHY.D / PHY.AIY;

                float U0 = RHO * PHY.AREA / (4.0F * PHY.WGT);

                float D11MAG = -U0 * (CNA * (1.0F - ONEOCONV) -
                                             .5F * KONST_2 * (1.0F + ONEOCONV) * CMQM -
                                             KONST_1 * ONEOCONV * CNPAM);

                float D33MAG = -U0 * (CNA * (1.0F + ONEOCONV) -
                                             .5F * KONST_2 * (1.0F - ONEOCONV) * CMQM +
                                             KONST_1 * ONEOCONV * CNPAM);

                // Damping interval: none at stage 1, half a step at stages 2, 3 and 4; times
                // airspeed it is the distance over which amplitudes change.
                if (NIT == 1)
                {
                    DT = 0.0F;
                }

                if (NIT == 2 || NIT == 3)
                {
                    DT = 0.5F * DERIV.DLTT;
                }

                if (NIT == 4)
                {
                    DT = 0.5F * DERIV.DLTT;
                }

                float KDELTA = DT * SSET4.BV;

                // Exponential change of the amplitudes over KDELTA metres, then clamped to 0.002
                // through 0.5. Example: a rate of -0.001 per metre over 5 m scales by exp(-0.005),
                // about 0.995.
                SSET4.AKF = AKFSAVE * HTE_exp(D11MAG * KDELTA);
                SSET4.AKS = AKSSAVE * HTE_exp(D33MAG * KDELTA);

                if (SSET4.AKF < 0.002f)
                {
                    SSET4.AKF = 0.002F;
                }
                if (SSET4.AKS < 0.002f)
                {
                    SSET4.AKS = 0.002F;
                }
                if (SSET4.AKF > 0.5f)
                {
                    SSET4.AKF = 0.5F;
                }
                if (SSET4.AKS > 0.5f)
                {
                    SSET4.AKS = 0.5F;
                }

                if (MISC.IYAW == 0)
                {
                    SSET4.AKS = 0.0005F;
                    SSET4.AKF = 0.0005F;
                }

                if (MISC.IREP == 0)
                {
                    SSET4.AKR = 0.0F;
                    VHORF = 0.0F;
                    VHORB = 0.0F;
                }
            }

            // Body orientation: pitch THET is the air-relative path tilt plus VHORF, and yaw PSI
            // its azimuth plus the horizontal repose divided through the path cosine. UW, VW and
            // WW are then rewritten as body-frame airspeed components from the two yaw angles,
            // which Eom4 uses.
            var SAR = HTE_sin(VHORB);
            var CAR = HTE_cos(VHORB);
            var SAV = HTE_sin(VHORF);
            var CAV = HTE_cos(VHORF);
            SSET4.THET = -HTE_asin(WW / SSET4.BV) + VHORF;
            SSET4.ST = HTE_sin(SSET4.THET);
            SSET4.CT = HTE_cos(SSET4.THET);
            var MARK_BAR = HTE_asin(SAR / CG);
            SSET4.PSI = MARK_BAR + HTE_atan2(VW, UW);

            SSET4.SS = HTE_sin(SSET4.PSI);
            SSET4.CS = HTE_cos(SSET4.PSI);

            SSET4.VW = -SSET4.BV * SAR;
            SSET4.WW = SSET4.BV * CAR * SAV;
            SSET4.UW = SSET4.BV * CAR * CAV;

            // Coefficients handed to Eom4.
            SSET4.CXT4D = CXT4D;
            SSET4.CNA4D = CNA;
            SSET4.CYPA4D = CYPA;
            SSET4.CLP4D = CLP;
            SSET4.CLD4D = CLD;

            return HTE_Status.HTE_Valid;

        }

        #endregion Set4D

        #region SetOut4D

        /// <summary>
        /// Output-time counterpart of Set4D for the interpolated state in OLDNOW4's NOW fields. It
        /// recomputes airspeed, Mach, coefficients, stability, yaw angles and orientation, then
        /// fills OUT4D with range, angles, speeds, spin, energy and the other row values, adding
        /// AdjImpct's curvature correction to the height. It changes SSET4, PHY and ROCKET.TT as
        /// Set4D does and can rewrite the amplitudes in OLDNOW4. Always returns HTE_Valid.
        /// </summary>
        public static HTE_Status
        SetOut4D
            (OLDNOW4 OLDNOW4,
             DERIV DERIV,
             SSET4 SSET4,
             ROCKET ROCKET,
             EARTHPARAM EARTHPARAM,
             PHY PHY,
             MISC MISC,
             OUT4D OUT4D,
             ATMOS ATMOS,
             COEFF COEFF,
             INIT INIT)
        {
            float AS = 0.0F;
            float RHO = 0.0F;
            float VWXE = 0.0F;
            float VWYE = 0.0F;
            float VWZE = 0.0F;
            float PMB = 0.0F;
            float TK = 0.0F;
            float CX0 = 0.0F;
            float CX2 = 0.0F;
            float CNA = 0.0F;
            float CNQ = 0.0F;
            float CYPA = 0.0F;
            float CMA = 0.0F;
            float CMQ = 0.0F;
            float CNPA = 0.0F;
            float CLP = 0.0F;
            float CLD = 0.0F;
            float CXF = 0.0F;
            float THRUSTFD = 0.0F;
            int CONTACT = 0;
            float DELX = 0.0F;
            float DELZ = 0.0F;
            /*
                Set Equations of Motion Coefficient
            */
            ROCKET.TT = OLDNOW4.TNOW;
            // No Precession Yaw Angles
            SSET4.AKR = 0.0F;
            var VHORF = 0.0F;
            var VHORB = 0.0F;
            // Yaw off fixes the interpolated amplitudes at 0.0005.
            if (MISC.IYAW == 0)
            {
                OLDNOW4.AKSNOW = 0.0005F;
                OLDNOW4.AKFNOW = 0.0005F;
            }
            if (MISC.IREP == 0)
            {
                SSET4.AKR = 0.0F;
            }
            // Atmosphere at the interpolated height.
            Atmos4D(OLDNOW4.ZNOW,
                    ref AS,
                    ref RHO,
                    ref VWXE,
                    ref VWYE,
                    ref VWZE,
                    ref PMB,
                    ref TK,
                    ATMOS);

            SSET4.VE = HTE_sqrt(OLDNOW4.XDNOW * OLDNOW4.XDNOW + OLDNOW4.YDNOW * OLDNOW4.YDNOW + OLDNOW4.ZDNOW * OLDNOW4.ZDNOW);
            var GAMTEMP = HTE_asin(OLDNOW4.ZDNOW / SSET4.VE);
            var CG = HTE_cos(GAMTEMP);

            // Air Relative Velocity
            var UW = OLDNOW4.XDNOW - VWXE;
            var VW = OLDNOW4.YDNOW - VWYE;
            var WW = OLDNOW4.ZDNOW - VWZE;
            SSET4.BV = HTE_sqrt(UW * UW + VW * VW + WW * WW);

            // Mach Number

            SSET4.AMACH = SSET4.BV / AS;

            SSET4.QA = 0.5F * RHO * SSET4.BV * SSET4.BV * PHY.AREA;
            SSET4.QAOM = SSET4.QA / PHY.WGT;
            SSET4.PDO2V = OLDNOW4.PNOW * PHY.D / (2.0F * SSET4.BV);
            SSET4.QAP = SSET4.QAOM * SSET4.PDO2V;

            // Aerodynamic Angle of Attack Factors
            var YSA = OLDNOW4.AKFNOW * OLDNOW4.AKFNOW + OLDNOW4.AKSNOW * OLDNOW4.AKSNOW;
            // Yaw from the interpolated amplitudes; AKR was just zeroed, so DBSQT equals YSA.
            SSET4.DBSQT = YSA + SSET4.AKR * SSET4.AKR;
            SSET4.AEPS2 = SSET4.DBSQT;
            SSET4.AEPSQ = SSET4.AEPS2;
            if (SSET4.AEPSQ > MISC.AOASQMAX)
            {
                SSET4.AEPSQ = MISC.AOASQMAX;
            }
            // Coefficients at the output Mach and yaw.
            Aero4D(ref CX0,
                   ref CX2,
                   ref CNA,
                   ref CNQ,
                   ref CYPA,
                   ref CMA,
                   ref CMQ,
                   ref CNPA,
                   ref CLP,
                   ref CLD,
                   ref CXF,
                   SSET4,
                   COEFF,
                   ROCKET);
            SSET4.THROM = 0.0F;
            SSET4.THROIX = 0.0F;
            PHY.WGT = PHY.WGTIN;
            PHY.AIX = PHY.AIXIN;
            PHY.AIY = PHY.AIYIN;
            PHY.CGNOW = PHY.CGIN;
            SSET4.CMACG = CMA;

            // Burn in progress
            if (ROCKET.ITHR > 0 && ROCKET.TT >= ROCKET.BON && ROCKET.TT <= ROCKET.BOFF)
            {
                var BRES = (ROCKET.TT - ROCKET.BON) / (ROCKET.BOFF - ROCKET.BON);
                var THRUSTTD = 0.0F;

                if (ROCKET.ITAB >= 2)
                {
                    Motor4D(ref THRUSTTD,
                            ref THRUSTFD,
                            ref BRES,
                            ROCKET);
                }
                PHY.WGT = PHY.WGTIN + BRES * (PHY.WGTBO - PHY.WGTIN);
                PHY.AIX = PHY.AIXIN + BRES * (PHY.AIXBO - PHY.AIXIN);
                PHY.AIY = PHY.AIYIN + BRES * (PHY.AIYBO - PHY.AIYIN);
                PHY.CGNOW = PHY.CGIN + BRES * (PHY.CGBO - PHY.CGIN);
                SSET4.CMACG = CMA + CNA * (PHY.CGNOW - PHY.CGIN) / PHY.D;
                SSET4.THROM = ROCKET.CCANT * THRUSTTD / PHY.WGT;
                SSET4.THROIX = ROCKET.SCANT * ROCKET.TRAD *
                               THRUSTTD / PHY.AIX;
            }

            // Burn Now Out
            if (ROCKET.ITHR > 0 && ROCKET.TT > ROCKET.BOFF)
            {
                PHY.WGT = PHY.WGTBO;
                PHY.AIX = PHY.AIXBO;
                PHY.AIY = PHY.AIYBO;
                PHY.CGNOW = PHY.CGBO;
                SSET4.CMACG =
                    CMA + CNA * (PHY.CGNOW - PHY.CGIN) / PHY.D;
            }

            // Total Axial Force
            float CXT4D =
               CX0 + SSET4.DBSQT * CX2 + YSA * CNA;

            if (ROCKET.ITHR > 0 && ROCKET.TT >= ROCKET.BON && ROCKET.TT <= ROCKET.BOFF)
            {
                if (ROCKET.IFORE == 1)
                {
                    CXT4D =
                        CXF + SSET4.DBSQT * CX2 + YSA * CNA;
                }
                if (ROCKET.IFORE == 2)
                {
                    CXT4D =
                        CXF + SSET4.DBSQT * CX2 + YSA * CNA;
                }
                if (ROCKET.IFORE == 3)
                {
                    CXT4D = CXT4D + THRUSTFD;
                }
            }

            float SGPD = OLDNOW4.PNOW;
            if (HTE_fabs(SGPD) < 0.001F)
            {
                SGPD = 0.001F;
            }
            // PD is the spin in FF row 1, the current integration state, not the interpolated
            // spin; the frequencies and repose below use it.
            float PD = DERIV.FF[1, 7];

            SSET4.SGYRO = 2.0F * PHY.AIX * PHY.AIX * SGPD * SGPD /
                (MISC.PIE * PHY.AIY * RHO *
                 SSET4.CMACG * PHY.D * PHY.D * PHY.D * SSET4.BV * SSET4.BV);

            // Same stability split as Set4D, but writing fixed amplitudes into OLDNOW4 and with no
            // damping step.
            if (SSET4.SGYRO >= 0.0F && SSET4.SGYRO <= 1.0F)
            {
                SSET4.AWF = 0.0F;
                SSET4.AWS = 0.0F;
                //  No Precession Movements

                OLDNOW4.AKFNOW = 0.5F;
                OLDNOW4.AKSNOW = 0.001F;


                if (MISC.IYAW == 0)
                {
                    OLDNOW4.AKSNOW = 0.0005F;
                    OLDNOW4.AKFNOW = 0.0005F;
                    VHORF = 0.0F;
                    VHORB = 0.0F;
                }

                if (MISC.IREP == 0)
                {
                    SSET4.AKR = 0.0F;
                    VHORF = 0.0F;
                    VHORB = 0.0F;
                }
            }
            else
            {
                // Same modal frequencies as Set4D, built from PD.
                var CONV = HTE_sqrt(1.0F - 1 / SSET4.SGYRO);
                SSET4.AWF = 0.5F * PD / SSET4.BV * PHY.AIX / PHY.AIY * (1.0F + CONV);
                SSET4.AWS = 0.5F * PD / SSET4.BV * PHY.AIX / PHY.AIY * (1.0F - CONV);
                SSET4.AKR = MISC.G * CG / SSET4.VE *
                            PHY.AIX * PD / (SSET4.QA * PHY.D * SSET4.CMACG);

                if (SSET4.AKR > 0.5F)
                {
                    SSET4.AKR = 0.5F;
                }

                if (SSET4.AKR < -0.5F)
                {
                    SSET4.AKR = -0.5F;
                }

                if (OLDNOW4.AKFNOW < 0.002F)
                {
                    OLDNOW4.AKFNOW = 0.002F;
                }

                if (OLDNOW4.AKSNOW < 0.002F)
                {
                    OLDNOW4.AKSNOW = 0.002F;
                }

                if (OLDNOW4.AKFNOW > 0.5F)
                {
                    OLDNOW4.AKFNOW = 0.5F;
                }

                if (OLDNOW4.AKSNOW > 0.5F)
                {
                    OLDNOW4.AKSNOW = 0.5F;
                }

                if (MISC.IYAW == 0)
                {
                    OLDNOW4.AKSNOW = 0.0005F;
                    OLDNOW4.AKFNOW = 0.0005F;
                }

                if (MISC.IREP == 0)
                {
                    SSET4.AKR = 0.0F;
                }
                SSET4.AKR = HTE_fabs(MISC.G * CG / SSET4.VE) *
                            PHY.AIX * PD / (SSET4.QA * PHY.D * SSET4.CMACG);
                if (SSET4.CMACG >= 0.0F)
                {
                    CONTACT = -1;
                }

                if (SSET4.CMACG < 0.0F)
                {
                    CONTACT = 1;
                }

                VHORF = SSET4.AKR * (HTE_fabs(CNPA) * SSET4.PDO2V / SSET4.CMACG) * CONTACT;
                if (MISC.IYAW == 0)
                {
                    VHORF = 0.0F;
                }
                VHORB = HTE_sqrt(SSET4.AKR * SSET4.AKR - VHORF * VHORF) * CONTACT;
                SSET4.AKR = HTE_sqrt(VHORF * VHORF + VHORB * VHORB);
                var F = DERIV.FF[1, 6];
                if (MISC.IYAW > 0 && SSET4.AKR > 0.7F && F < 0)
                {
                    var ZFPR = 1.15F - SSET4.AKR;
                    var QQ = ZFPR * ZFPR * ZFPR * ZFPR;
                    VHORB = QQ * SSET4.AKR * CONTACT;
                    SSET4.AKR = HTE_fabs(VHORB);
                }
            }
            // Repose off clears both yaw components.
            if (MISC.IREP == 0)
            {
                SSET4.AKR = 0.0F;
                VHORF = 0.0F;
                VHORB = 0.0F;
            }
            var SAR = HTE_sin(VHORB);
            var CAR = HTE_cos(VHORB);
            var SAV = HTE_sin(VHORF);
            var CAV = HTE_cos(VHORF);
            SSET4.THET = -HTE_asin(WW / SSET4.BV) + VHORF;
            SSET4.ST = HTE_sin(SSET4.THET);
            SSET4.CT = HTE_cos(SSET4.THET);
            var MARK_BAR = HTE_asin(SAR / CG);
            SSET4.PSI = MARK_BAR + HTE_atan2(VW, UW);
            SSET4.SS = HTE_sin(SSET4.PSI);
            SSET4.CS = HTE_cos(SSET4.PSI);
            SSET4.VW = -SSET4.BV * SAR;
            SSET4.WW = SSET4.BV * CAR * SAV;
            SSET4.UW = SSET4.BV * CAR * CAV;
            SSET4.CXT4D = CXT4D;
            SSET4.CNA4D = CNA;
            SSET4.CYPA4D = CYPA;
            SSET4.CLP4D = CLP;
            SSET4.CLD4D = CLD;
            // Aerodynamic and thrust accelerations without Earth rotation, Z with gravity; they
            // feed DVDX, the rate of speed change along the path.
            var X = -SSET4.QAOM * SSET4.CXT4D * SSET4.CT * SSET4.CS +
                     SSET4.QAOM * SSET4.CNA4D * (SSET4.VW / SSET4.BV * SSET4.SS -
                         SSET4.WW / SSET4.BV * SSET4.ST * SSET4.CS) -
                         SSET4.QAP * SSET4.CYPA4D *
                         (SSET4.WW / SSET4.BV * SSET4.SS +
                           SSET4.VW / SSET4.BV * SSET4.ST * SSET4.CS) + SSET4.THROM * SSET4.CT * SSET4.CS;
            var Y = - SSET4.QAOM * SSET4.CXT4D *
                    SSET4.CT * SSET4.SS -
                    SSET4.QAOM * SSET4.CNA4D *
                     (SSET4.VW / SSET4.BV * SSET4.CS +
                      SSET4.WW / SSET4.BV * SSET4.ST * SSET4.SS) +
                          SSET4.QAP * SSET4.CYPA4D * (SSET4.WW / SSET4.BV * SSET4.CS -
                           SSET4.VW / SSET4.BV * SSET4.ST * SSET4.SS) +
                          SSET4.THROM * SSET4.CT * SSET4.SS;

            float Z = SSET4.QAOM * SSET4.CXT4D *
                      SSET4.ST -
                       SSET4.QAOM * SSET4.CNA4D * (SSET4.WW / SSET4.BV * SSET4.CT) -
                       SSET4.QAP * SSET4.VW / SSET4.BV * SSET4.CYPA4D *
                       SSET4.CT - SSET4.THROM * SSET4.ST - MISC.G;

            // RG is the slant range from the launch point and VR the rate of change of that range,
            // or the speed itself within 1 cm of the launch point.
            var RZ = OLDNOW4.ZNOW - INIT.ZI;
            var RG = HTE_sqrt(OLDNOW4.XNOW * OLDNOW4.XNOW + OLDNOW4.YNOW * OLDNOW4.YNOW + RZ * RZ);
            SSET4.VE = HTE_sqrt(OLDNOW4.XDNOW * OLDNOW4.XDNOW + OLDNOW4.YDNOW * OLDNOW4.YDNOW +
                    OLDNOW4.ZDNOW * OLDNOW4.ZDNOW);
            var VR = 0.0F;
            if (RG < 0.01F)
            {
                VR = SSET4.VE;
            }
            else
            {
                VR = (OLDNOW4.XNOW * OLDNOW4.XDNOW + OLDNOW4.YNOW * OLDNOW4.YDNOW + 
                      RZ * OLDNOW4.ZDNOW) / RG;
            }
            // GAM and DEL: elevation and azimuth of the velocity.
            SSET4.GAM = HTE_asin(OLDNOW4.ZDNOW / SSET4.VE);
            SSET4.DEL = HTE_atan2(OLDNOW4.YDNOW, OLDNOW4.XDNOW);
            // AD and AC: air angles from the body-frame airspeed; ARD their combined size over
            // airspeed.
            var AD = -HTE_asin(-SSET4.VW / SSET4.BV);
            var AC = -HTE_atan2(SSET4.WW, SSET4.UW);
            var ARD = HTE_sqrt(SSET4.VW * SSET4.VW + SSET4.WW * SSET4.WW) / SSET4.BV;
            var AWF = SSET4.AWF;
            var AWS = SSET4.AWS;
            var POV = OLDNOW4.PNOW / SSET4.BV;
            OUT4D.POV4 = POV;
            float GA;
            float DA;
            // Line-of-sight elevation GA and azimuth DA from the launch point; within 1.9 cm the
            // launch angles HITVI and HITHI stand in, since direction has no meaning at zero
            // range.
            if (RG < 0.019F)
            {
                GA = SSET4.HITVI;
                DA = SSET4.HITHI;
            }
            else
            {
                GA = HTE_asin(RZ / RG);
                DA = HTE_atan2(OLDNOW4.YNOW, OLDNOW4.XNOW);
            }
            // Acceleration component along the velocity.
            var DVDX = (X * OLDNOW4.XDNOW + Y * OLDNOW4.YDNOW + Z * OLDNOW4.ZDNOW) / SSET4.VE;
            OUT4D.TIM4 = OLDNOW4.TNOW;
            OUT4D.XNOW4 = OLDNOW4.XNOW;
            OUT4D.YNOW4 = OLDNOW4.YNOW;
            OUT4D.ZNOW4 = OLDNOW4.ZNOW;
            OUT4D.XDNOW4 = OLDNOW4.XDNOW;
            OUT4D.YDNOW4 = OLDNOW4.YDNOW;
            OUT4D.ZDNOW4 = OLDNOW4.ZDNOW;
            OUT4D.SLANT4 = RG;
            OUT4D.TFP4 = SSET4.THET;
            OUT4D.GAMA4 = SSET4.GAM;
            OUT4D.TW4 = AC;
            // DRP4, later column 13, is launch elevation minus line-of-sight elevation, positive
            // when the point lies below the launch line. DRF4, column 14, is line-of-sight azimuth
            // minus launch azimuth.
            OUT4D.DRP4 = SSET4.HITVI - GA;
            OUT4D.SGY4 = SSET4.SGYRO;
            OUT4D.XWF4 = AWF;
            OUT4D.XKF4 = OLDNOW4.AKFNOW;
            OUT4D.VRAD4 = VR;
            OUT4D.DLTT4 = DERIV.DLTT;
            OUT4D.SPIN4 = OLDNOW4.PNOW;
            OUT4D.AMACH4 = SSET4.AMACH;
            // Total yaw angle, zero when repose is off.
            OUT4D.ABAR4 = HTE_asin(ARD);
            if (MISC.IREP == 0)
            {
                OUT4D.ABAR4 = 0.0F;
            }
            OUT4D.VE4 = SSET4.VE;
            OUT4D.PFP4 = SSET4.PSI;
            OUT4D.DELA4 = SSET4.DEL;
            OUT4D.PW4 = AD;
            OUT4D.DRF4 = DA - SSET4.HITHI;
            OUT4D.POV4 = POV;
            OUT4D.XWS4 = AWS;
            OUT4D.XKS4 = OLDNOW4.AKSNOW;
            // DVDX4 is DVDX over speed once more; AKE4 is kinetic energy ½ m V² in joules.
            OUT4D.DVDX4 = DVDX / SSET4.VE;
            OUT4D.AKE4 = 0.5F * PHY.WGT * SSET4.VE * SSET4.VE;

            // Curvature correction goes into the output height only; the integrated state is
            // unchanged.
            AdjImpct(
                OUT4D.XNOW4,
                OUT4D.YNOW4,
                OUT4D.SLANT4,
                ref DELX,
                ref DELZ,
                INIT,
                EARTHPARAM,
                MISC
            );

            OUT4D.ZNOW4 = OUT4D.ZNOW4 + DELZ;
            return HTE_Status.HTE_Valid;
        }

        #endregion SetOut4D

        #region WritePlo4

        /// <summary>
        /// Appends one row to RESULTS.TrajResData from the interpolated state after SetOut4D fills
        /// OUT4D. Columns: 1 time, 2 x, 3 y, 4 height with curvature correction, 5 slant range, 6
        /// speed, 7 spin, 8 total yaw, 9 TW4, 10 PW4, 11 Mach, 12 kinetic energy, 13 vertical angle
        /// DRP4, 14 horizontal angle DRF4, 15 stability factor, 16 and 17 fast and slow
        /// frequencies, 18 spin over airspeed, 19 and 20 fast and slow amplitudes, 21 DVDX4 times
        /// 1000. Always returns HTE_Valid.
        /// </summary>
        public static HTE_Status
        WritePlo4
        ( OLDNOW4 OLDNOW4,
          DERIV DERIV,
          SSET4 SSET4,
          ROCKET ROCKET,
          EARTHPARAM EARTHPARAM,
          PHY PHY,
          MISC MISC,
          ATMOS ATMOS,
          COEFF COEFF,
          INIT INIT,
          OUT4D OUT4D,
          RESULTS RESULTS
        )
        {
            // After 5000 rows further calls write nothing and leave the count unchanged.
            if (MISC.IPLO_COUNT >= 5000)
            {
                return HTE_Status.HTE_Valid;
            }

            SetOut4D(  OLDNOW4,
                       DERIV,
                       SSET4,
                       ROCKET,
                       EARTHPARAM,
                       PHY,
                       MISC,
                       OUT4D,
                       ATMOS,
                       COEFF,
                       INIT
                       );

            // The row count is mirrored into RESULTS so callers see how many rows exist; both
            // restart in FourMainFP.
            MISC.IPLO_COUNT = MISC.IPLO_COUNT + 1;
            RESULTS.ICT_TrajResData = MISC.IPLO_COUNT;
            RESULTS.TrajResData[MISC.IPLO_COUNT, 1] = OUT4D.TIM4;
            RESULTS.TrajResData[MISC.IPLO_COUNT, 2] = OUT4D.XNOW4;
            RESULTS.TrajResData[MISC.IPLO_COUNT, 3] = OUT4D.YNOW4;
            RESULTS.TrajResData[MISC.IPLO_COUNT, 4] = OUT4D.ZNOW4;
            RESULTS.TrajResData[MISC.IPLO_COUNT, 5] = OUT4D.SLANT4;
            RESULTS.TrajResData[MISC.IPLO_COUNT, 6] = OUT4D.VE4;
            RESULTS.TrajResData[MISC.IPLO_COUNT, 7] = OUT4D.SPIN4;
            RESULTS.TrajResData[MISC.IPLO_COUNT, 8] = OUT4D.ABAR4;
            RESULTS.TrajResData[MISC.IPLO_COUNT, 9] = OUT4D.TW4;
            RESULTS.TrajResData[MISC.IPLO_COUNT, 10] = OUT4D.PW4;
            RESULTS.TrajResData[MISC.IPLO_COUNT, 11] = OUT4D.AMACH4;
            RESULTS.TrajResData[MISC.IPLO_COUNT, 12] = OUT4D.AKE4;
            RESULTS.TrajResData[MISC.IPLO_COUNT, 13] = OUT4D.DRP4;
            // A horizontal angle above 6.28 rad is reduced by 2π.
            if (OUT4D.DRF4 > 6.28F)
            {
                OUT4D.DRF4 = OUT4D.DRF4 - MISC.PIE * 2;
            }
            RESULTS.TrajResData[MISC.IPLO_COUNT, 14] = OUT4D.DRF4;
            RESULTS.TrajResData[MISC.IPLO_COUNT, 15] = OUT4D.SGY4;
            RESULTS.TrajResData[MISC.IPLO_COUNT, 16] = OUT4D.XWF4;
            RESULTS.TrajResData[MISC.IPLO_COUNT, 17] = OUT4D.XWS4;
            RESULTS.TrajResData[MISC.IPLO_COUNT, 18] = OUT4D.POV4;
            RESULTS.TrajResData[MISC.IPLO_COUNT, 19] = OUT4D.XKF4;
            RESULTS.TrajResData[MISC.IPLO_COUNT, 20] = OUT4D.XKS4;
            RESULTS.TrajResData[MISC.IPLO_COUNT, 21] = (OUT4D.DVDX4 * 1000.0F);

            return HTE_Status.HTE_Valid;
        }

        #endregion WritePlo4

        #region Initialize Data
        /// <summary>
        /// Returned by HTE_GetSolverVersion.
        /// </summary>
        private static string HTE_GetSolverVersion_HTEBSAVersion = "Vers-1.20";

        /// <summary>
        /// Standard altitudes in feet, ascending; StdInit turns them into metres.
        /// </summary>
        private static float[] StdInit_Z1 = new float[]
        {
            -3000,
            -2000,
            -1000,
            0,
            500,
            1000,
            1500,
            2000,
            2500,
            3000,
            3500,
            4000,
            4500,
            5000,
            5500,
            6000,
            6500,
            7000,
            7500,
            8000,
            8500,
            9000,
            9500,
            10000,
            11000,
            12000,
            13000,
            14000,
            15000,
            16000,
            17000,
            18000,
            19000,
            20000,
            22000,
            24000,
            25000,
            26000,
            28000,
            30000,
            32000,
            34000,
            35000,
            36000,
            36089,
            37500,
            40000,
            42500,
            45000,
            47500,
            50000,
            52500,
            55000,
            57500,
            60000,
            62500,
            65000,
            65616,
            67500,
            70000,
            75000,
            80000,
            85000,
            90000,
            95000,
            100000,
            105518,
            155348,
            172014,
            202067,
            262467,
            295276,
            328084,
            360892,
            393700
        };

        /// <summary>
        /// Standard pressures matched by index to the altitudes. StdInter compares them with the
        /// gun pressure in millibars and searches them as decreasing values.
        /// </summary>
        private static float[] StdInit_P1 = new float[]
        {
            1100,
            1085.93F,
            1049.59F,
            1013.25F,
            995.08F,
            977.16F,
            959.52F,
            942.13F,
            924.99F,
            908.11F,
            891.48F,
            875.1F,
            858.97F,
            843.07F,
            827.41F,
            811.99F,
            796.81F,
            781.85F,
            767.12F,
            752.62F,
            738.34F,
            724.28F,
            710.44F,
            696.81F,
            670.19F,
            644.4F,
            619.42F,
            595.23F,
            571.81F,
            549.14F,
            527.21F,
            505.99F,
            485.47F,
            465.62F,
            427.91F,
            392.7F,
            376,
            359.88F,
            329.32F,
            300.89F,
            274.48F,
            249.98F,
            238.42F,
            227.29F,
            226.32F,
            211.45F,
            187.51F,
            166.28F,
            147.45F,
            130.76F,
            115.96F,
            102.83F,
            91.19F,
            80.86F,
            71.71F,
            63.59F,
            56.39F,
            54.75F,
            50.1F,
            44.54F,
            35.2F,
            27.81F,
            21.98F,
            17.37F,
            13.72F,
            10.84F,
            8.68F,
            1.1F,
            0.59F,
            0.182F,
            0.01F,
            0.002F,
            0.0003F,
            0.0001F,
            .00003F,
        };

        /// <summary>
        /// First of five temperature columns in degrees Celsius, indexed like the altitudes;
        /// StdInter blends the two columns that bracket the gun temperature at the gun level.
        /// </summary>
        private static float[] StdInit_T1 = new float[]
        {
            70f,
            -65.9f,
            -58.5f,
            -51.1f,
            -47.4f,
            -43.6f,
            -39.9f,
            -36.1f,
            -32.3f,
            -28.5f,
            -26.1f,
            -26.1f,
            -26.1f,
            -26.1f,
            -26.1f,
            -26.1f,
            -26.1f,
            -26.1f,
            -26.1f,
            -26.1f,
            -26.1f,
            -26.1f,
            -26.1f,
            -26.1f,
            -26.6f,
            -28.4f,
            -30.2f,
            -32.1f,
            -33.9f,
            -35.8f,
            -37.7f,
            -39.6f,
            -41.5f,
            -43.4f,
            -47.3f,
            -51.3f,
            -53.3f,
            -55.3f,
            -59.3f,
            -63.5f,
            -65f,
            -65f,
            -65f,
            -65f,
            -65f,
            -65f,
            -65f,
            -65.3f,
            -72.6f,
            -80f,
            -86.1f,
            -87.2f,
            -87.2f,
            -87.2f,
            -87.2f,
            -84.7f,
            -80.7f,
            -79.8f,
            -76.9f,
            -73.6f,
            -70.3f,
            -71.1f,
            -72.1f,
            -73.2f,
            -74.3f,
            -75.5f,
            -60f,
            -10f,
            -10f,
            -30f,
            -92.5f,
            -92.5f,
            -62.5f,
            -12.5f,
            87.5f
        };

        /// <summary>
        /// Second temperature column, same layout.
        /// </summary>
        private static float[] StdInit_T2 = new float[]
        {
            -31f,
            -30.1f,
            -28.3f,
            -26.5f,
            -25.6f,
            -24.8f,
            -24f,
            -23.1f,
            -22.3f,
            -21.4f,
            -21.1f,
            -21.2f,
            -21.4f,
            -21.5f,
            -21.7f,
            -21.8f,
            -22f,
            -22.1f,
            -22.3f,
            -22.4f,
            -22.6f,
            -22.7f,
            -22.9f,
            -23.2f,
            -24.7f,
            -26.3f,
            -27.9f,
            -29.5f,
            -31f,
            -32.6f,
            -34.2f,
            -35.7f,
            -37.3f,
            -38.9f,
            -42.1f,
            -45.2f,
            -46.8f,
            -48.4f,
            -51.6f,
            -54.8f,
            -55.3f,
            -55.6f,
            -55.7f,
            -56.4f,
            -56.6f,
            -56.6f,
            -56.6f,
            -56.6f,
            -57.1f,
            -57.5f,
            -57.9f,
            -58.2f,
            -58.6f,
            -58.9f,
            -59.3f,
            -59.7f,
            -60f,
            -60.1f,
            -60.4f,
            -60.7f,
            -61.4f,
            -62.1f,
            -62.8f,
            -63f,
            -63f,
            -63f,
            -55f,
            -7f,
            -7f,
            -25f,
            -92.5f,
            -92.5f,
            -62.5f,
            -12.5f,
            87.5f
        };

        /// <summary>
        /// Third temperature column, same layout.
        /// </summary>
        private static float[] StdInit_T3 = new float[]
        {
            20f,
            18.96f,
            16.98f,
            15f,
            14.01f,
            13.02f,
            12.03f,
            11.04f,
            10.05f,
            9.06f,
            8.07f,
            7.08f,
            6.08f,
            5.09f,
            4.1f,
            3.11f,
            2.12f,
            1.13f,
            0.14f,
            -0.85f,
            -1.84f,
            -2.83f,
            -3.82f,
            -4.81f,
            -6.79f,
            -8.77f,
            -10.76f,
            -12.74f,
            -14.72f,
            -16.7f,
            -18.68f,
            -20.66f,
            -22.64f,
            -24.62f,
            -28.59f,
            -32.55f,
            -34.53f,
            -36.51f,
            -40.47f,
            -44.44f,
            -48.4f,
            -52.36f,
            -54.34f,
            -56.32f,
            -56.5f,
            -56.5f,
            -56.5f,
            -56.5f,
            -56.5f,
            -56.5f,
            -56.5f,
            -56.5f,
            -56.5f,
            -56.5f,
            -56.5f,
            -56.5f,
            -56.5f,
            -56.5f,
            -55.93f,
            -55.16f,
            -53.64f,
            -52.12f,
            -50.59f,
            -49.07f,
            -47.54f,
            -46.02f,
            -45f,
            -2.5f,
            -2.5f,
            -20.5f,
            -92.5f,
            -92.5f,
            -62.5f,
            -12.5f,
            87.5f
        };

        /// <summary>
        /// Fourth temperature column, same layout.
        /// </summary>
        private static float[] StdInit_T4 = new float[]
        {
            37f,
            36.5f,
            34.3f,
            32.1f,
            31f,
            29.9f,
            28.9f,
            27.8f,
            26.7f,
            25.6f,
            24.6f,
            23.5f,
            22.4f,
            21.3f,
            20.2f,
            19.2f,
            18.1f,
            17f,
            15.9f,
            14.9f,
            13.8f,
            12.7f,
            11.6f,
            10.5f,
            8.4f,
            6.2f,
            4.1f,
            1.9f,
            -0.2f,
            -2.4f,
            -4.5f,
            -6.7f,
            -8.8f,
            -11f,
            -15.3f,
            -19.5f,
            -21.7f,
            -23.8f,
            -28.1f,
            -32.4f,
            -36.7f,
            -41f,
            -43.1f,
            -45.3f,
            -45.5f,
            -48.5f,
            -53.7f,
            -56.4f,
            -56.4f,
            -56.4f,
            -56.4f,
            -56.4f,
            -56.4f,
            -56.4f,
            -56.4f,
            -56.4f,
            -56.4f,
            -56.4f,
            -55.8f,
            -55f,
            -53.5f,
            -52f,
            -47.7f,
            -44.2f,
            -40.3f,
            -36.4f,
            -35f,
            -1f,
            -1f,
            -15f,
            -92.5f,
            -92.5f,
            -62.5f,
            -12.5f,
            87.5f
        };
        /// <summary>
        /// Fifth temperature column, same layout; StdInter extrapolates from the fourth and fifth
        /// for a gun temperature above this one.
        /// </summary>
        private static float[] StdInit_T5 = new float[]
        {
            44f,
            43.4f,
            41.4f,
            39.4f,
            38.4f,
            37.3f,
            36.3f,
            35.2f,
            34.1f,
            33.1f,
            32f,
            30.9f,
            29.8f,
            28.7f,
            27.6f,
            26.5f,
            25.4f,
            24.3f,
            23.2f,
            22.1f,
            21f,
            19.9f,
            18.8f,
            17.7f,
            15.7f,
            13.6f,
            11.4f,
            9.3f,
            7.2f,
            5f,
            2.8f,
            0.6f,
            -1.6f,
            -3.6f,
            -7.7f,
            -11.9f,
            -14f,
            -16.2f,
            -20.5f,
            -24.6f,
            -28.6f,
            -32.7f,
            -34.5f,
            -36.3f,
            -36.5f,
            -39.1f,
            -42.6f,
            -42.1f,
            -41.5f,
            -40.8f,
            -40.1f,
            -39.8f,
            -39.5f,
            -39.3f,
            -39f,
            -38.7f,
            -38.5f,
            -38.4f,
            -38f,
            -37.1f,
            -35.1f,
            -33.1f,
            -31f,
            -28.8f,
            -26.6f,
            -24.2f,
            -24f,
            2f,
            2f,
            -10f,
            -92.5f,
            -92.5f,
            -62.5f,
            -12.5f,
            87.5f
        };

        #endregion
    }
}
