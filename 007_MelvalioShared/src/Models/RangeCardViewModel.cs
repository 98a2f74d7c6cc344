/*
 * Keeps one named range card and its ordered list of targets, and applies edits to them. Single
 * and bulk edits go through UpdateTarget, which flags the target for recalculation, writes it back
 * by Id and saves the whole card with LocalSettings.SaveRangeCard. Because of that, bulk setters
 * skip locked targets and save once per unlocked target. Adding targets does not save, while
 * removal and wind unit conversion save once at the end. Target Order is 1-based and follows list
 * position.
 */
using System;
using System.Collections.Generic;
using Melvalio.Shared;
using Melvalio.Shared.Models;

namespace Melvalio.Shared.Models
{
    public class RangeCardViewModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public List<RangeCardTargetViewModel> Targets { get; set; }

        public RangeCardViewModel()
        {
            Targets = new List<RangeCardTargetViewModel>();
        }

        /// <summary>
        /// Replaces the target that has the same Id; an Id not in the list gives index -1 and the
        /// assignment throws. Save failures are swallowed here, so the list stays changed even when
        /// saving fails.
        /// </summary>
        public void UpdateTarget(RangeCardTargetViewModel model, bool needsRecalculating = true)
        {
            model.NeedsRecalculating = needsRecalculating;
            int index = Targets.FindIndex(m => m.Id == model.Id);
            Targets[index] = model;
            try
            {
                LocalSettings.SaveRangeCard(this);
            }
            catch (Exception)
            { }
        }
        public void RemoveTarget(RangeCardTargetViewModel model)
        {
            // Removes by Id and then renumbers Order from 1, so orders 1, 2, 3 with the second
            // target removed become 1, 2.
            int index = Targets.FindIndex(m => m.Id == model.Id);
            Targets.RemoveAt(index);
            for (int i = 0; i < Targets.Count; i++)
            {
                Targets[i].Order = i + 1;
            }
            // Unlike in UpdateTarget, a save failure here reaches the caller.
            LocalSettings.SaveRangeCard(this);
        }
        public void ResetTargets(UnitOfMeasure inputUnits, UnitOfMeasure outputUnits)
        {
            for (int i = 0; i < Targets.Count; i++)
            {
                RangeCardTargetViewModel targetModel = Targets[i];
                if (!targetModel.IsLocked)
                {
                    // The unit's default wind speed is truncated to int. Wind and target direction
                    // go back to 90, while angles, lead and speed go to 0.
                    targetModel.WindSpeed = (int)InputNames.WindSpeedDefault(inputUnits, false);
                    targetModel.WindDirection = 90;
                    targetModel.ShootingAngle = 0;
                    targetModel.AzimuthOfFire = 0;
                    targetModel.TargetDirection = 90;
                    targetModel.TargetLead = 0;
                    targetModel.TargetSpeed = 0;

                    UpdateTarget(targetModel);
                }
            }
        }
        public void SetWindDirectionAll(float windDirection)
        {
            for (int i = 0; i < Targets.Count; i++)
            {
                RangeCardTargetViewModel targetModel = Targets[i];
                if (!targetModel.IsLocked)
                {
                    targetModel.WindDirection = windDirection;
                    UpdateTarget(targetModel);
                }
            }
        }
        public void SetWindAzimuthToAll(float windAzimuth)
        {
            for (int i = 0; i < Targets.Count; i++)
            {
                RangeCardTargetViewModel targetModel = Targets[i];
                if (!targetModel.IsLocked)
                {
                    // Turns a compass wind azimuth into a direction relative to each target's
                    // firing azimuth. Adding 360 keeps the sum positive before % 360, since %
                    // keeps the sign of the dividend. Example: wind 45 and fire 300 give 105; wind
                    // 350 and fire 10 give 340.
                    targetModel.WindDirection = (float)Math.Round(windAzimuth + 360 - targetModel.AzimuthOfFire, 0, MidpointRounding.AwayFromZero) % 360;
                    UpdateTarget(targetModel);
                }
            }
        }
        public void SetWindSpeedAll(int windSpeed)
        {
            for (int i = 0; i < Targets.Count; i++)
            {
                RangeCardTargetViewModel targetModel = Targets[i];
                if (!targetModel.IsLocked)
                {
                    targetModel.WindSpeed = windSpeed;
                    UpdateTarget(targetModel);
                }
            }
        }
        public void SetShootingAngleAll(float shootingAngle)
        {
            for (int i = 0; i < Targets.Count; i++)
            {
                RangeCardTargetViewModel targetModel = Targets[i];
                if (!targetModel.IsLocked)
                {
                    targetModel.ShootingAngle = shootingAngle;
                    UpdateTarget(targetModel);
                }
            }
        }
        public void SetFiringAzimuthAll(float azimuthOfFire, float defaultWindDirection)
        {
            for (int i = 0; i < Targets.Count; i++)
            {
                RangeCardTargetViewModel targetModel = Targets[i];
                if (!targetModel.IsLocked)
                {
                    targetModel.AzimuthOfFire = azimuthOfFire;
                    // Uses the same relative-wind formula as SetWindAzimuthToAll, applied after
                    // the new firing azimuth is set.
                    targetModel.WindDirection = (float)Math.Round(defaultWindDirection + 360 - targetModel.AzimuthOfFire, 0, MidpointRounding.AwayFromZero) % 360;
                    UpdateTarget(targetModel);
                }
            }
        }
        public void AddTarget(string title, UnitOfMeasure inputUnits, UnitOfMeasure outputUnits)
        {
            Targets.Add(new RangeCardTargetViewModel(title, Targets.Count + 1, inputUnits, outputUnits));
        }

        public void AddTargets(int interval, int maxDistance, UnitOfMeasure inputUnits, UnitOfMeasure outputUnits)
        {
            // Integer division sets the count: interval 100 and max 550 add 5 targets at 100 to
            // 500, and an interval of 0 throws. Distances restart at one interval even when
            // targets already exist, while Order continues from the current count.
            var numberOfTargets = maxDistance / interval;

            for (int i = 0; i < numberOfTargets; i++)
            {
                Targets.Add(new RangeCardTargetViewModel("", Targets.Count + 1, inputUnits, outputUnits)
                {
                    Distance = (i + 1) * interval
                });
            }
        }

        public void ConvertAllTargetWindSpeed(UnitsNet.Units.SpeedUnit oldUnit, UnitsNet.Units.SpeedUnit newUnit)
        {
            foreach (RangeCardTargetViewModel targetModel in Targets)
            {
                // Every target is converted, locked ones too, and the result is truncated to int:
                // 10 mph is about 4.47 m/s and becomes 4.
                targetModel.WindSpeed = (int)UnitsNet.Speed.From(targetModel.WindSpeed, oldUnit).As(newUnit);
                targetModel.NeedsRecalculating = true;
            }
            LocalSettings.SaveRangeCard(this);
        }
    }
}
