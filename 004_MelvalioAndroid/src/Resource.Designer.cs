#pragma warning disable 1591

namespace Melvalio.Android
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "12.3.0.26")]
	public partial class Resource
	{

		public partial class Drawable
		{

			// aapt resource value: 0x7F070000
			public const int AppIcon = 2131165184;

			// aapt resource value: 0x7F070001
			public const int circle_gray = 2131165185;

			// aapt resource value: 0x7F070002
			public const int circle_white = 2131165186;

			// aapt resource value: 0x7F070003
			public const int help_support__white = 2131165187;

			// aapt resource value: 0x7F070004
			public const int ic_account__white = 2131165188;

			// aapt resource value: 0x7F070005
			public const int ic_bell__white = 2131165189;

			// aapt resource value: 0x7F070006
			public const int ic_book_open__white = 2131165190;

			// aapt resource value: 0x7F070007
			public const int ic_flash_off_black_24dp = 2131165191;

			// aapt resource value: 0x7F070008
			public const int ic_flash_on_black_24dp = 2131165192;

			// aapt resource value: 0x7F070009
			public const int ic_grade__white = 2131165193;

			// aapt resource value: 0x7F07000A
			public const int ic_home__white = 2131165194;

			// aapt resource value: 0x7F07000B
			public const int ic_impact_location = 2131165195;

			// aapt resource value: 0x7F07000C
			public const int ic_notification = 2131165196;

			// aapt resource value: 0x7F07000D
			public const int ic_notification_unread = 2131165197;

			// aapt resource value: 0x7F07000E
			public const int ic_settings__white = 2131165198;

			// aapt resource value: 0x7F07000F
			public const int icon_target_add = 2131165199;

			// aapt resource value: 0x7F070010
			public const int indicator_selected = 2131165200;

			// aapt resource value: 0x7F070011
			public const int indicator_unselected = 2131165201;

			// aapt resource value: 0x7F070012
			public const int logo = 2131165202;

			// aapt resource value: 0x7F070013
			public const int onboard1 = 2131165203;

			// aapt resource value: 0x7F070014
			public const int onboard2 = 2131165204;

			// aapt resource value: 0x7F070015
			public const int onboard3 = 2131165205;

			// aapt resource value: 0x7F070016
			public const int onboard4 = 2131165206;

			// aapt resource value: 0x7F070017
			public const int onboard5 = 2131165207;

			// aapt resource value: 0x7F070018
			public const int round_red = 2131165208;

			// aapt resource value: 0x7F070019
			public const int round_redfilled = 2131165209;

			// aapt resource value: 0x7F07001A
			public const int RoundButton = 2131165210;

			// aapt resource value: 0x7F07001B
			public const int RoundButton1 = 2131165211;

			// aapt resource value: 0x7F07001C
			public const int semicircle_inner_plotpoints = 2131165212;

			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Drawable()
			{

			}
		}

		public partial class Id
		{

			// aapt resource value: 0x7F080000
			public const int btn_action = 2131230720;

			// aapt resource value: 0x7F080001
			public const int btn_CalibrateAxialFormFactor = 2131230721;

			// aapt resource value: 0x7F080002
			public const int btnAdd = 2131230722;

			// aapt resource value: 0x7F080003
			public const int btnAdvanced = 2131230723;

			// aapt resource value: 0x7F080004
			public const int btnAmmo = 2131230724;

			// aapt resource value: 0x7F080005
			public const int btnAmmoLibraryInfo = 2131230725;

			// aapt resource value: 0x7F080006
			public const int btnAxialFormFactorInfo = 2131230726;

			// aapt resource value: 0x7F080007
			public const int btnAzimuthCapture = 2131230727;

			// aapt resource value: 0x7F080008
			public const int btnBack = 2131230728;

			// aapt resource value: 0x7F080009
			public const int btnBallisticCalculator = 2131230729;

			// aapt resource value: 0x7F08000A
			public const int btnBaselineTemperatureInfo = 2131230730;

			// aapt resource value: 0x7F08000B
			public const int btnBcInfo = 2131230731;

			// aapt resource value: 0x7F08000C
			public const int btnBlack = 2131230732;

			// aapt resource value: 0x7F08000D
			public const int btnBlue = 2131230733;

			// aapt resource value: 0x7F08000E
			public const int btnBoreDiameterInfo = 2131230734;

			// aapt resource value: 0x7F08000F
			public const int btnCalculate = 2131230735;

			// aapt resource value: 0x7F080010
			public const int btnCancel = 2131230736;

			// aapt resource value: 0x7F080011
			public const int btnCapture = 2131230737;

			// aapt resource value: 0x7F080012
			public const int btnCards = 2131230738;

			// aapt resource value: 0x7F080013
			public const int btnClear = 2131230739;

			// aapt resource value: 0x7F080014
			public const int btnClose = 2131230740;

			// aapt resource value: 0x7F080015
			public const int btnContinue = 2131230741;

			// aapt resource value: 0x7F080016
			public const int btnDelete = 2131230742;

			// aapt resource value: 0x7F080017
			public const int btnDisconnect = 2131230743;

			// aapt resource value: 0x7F080018
			public const int btnDone = 2131230744;

			// aapt resource value: 0x7F080019
			public const int btnDoneAdding = 2131230745;

			// aapt resource value: 0x7F08001A
			public const int btnDown = 2131230746;

			// aapt resource value: 0x7F08001B
			public const int btnEarthEffects = 2131230747;

			// aapt resource value: 0x7F08001C
			public const int btnEditEnviroment = 2131230748;

			// aapt resource value: 0x7F08001D
			public const int btnEditEnvironment = 2131230749;

			// aapt resource value: 0x7F08001E
			public const int btnEditInput = 2131230750;

			// aapt resource value: 0x7F08001F
			public const int btnEditInputBottom = 2131230751;

			// aapt resource value: 0x7F080020
			public const int btnEditMeasurementDistance = 2131230752;

			// aapt resource value: 0x7F080021
			public const int btnEditUnits = 2131230753;

			// aapt resource value: 0x7F080022
			public const int btnFavoriteEdit = 2131230754;

			// aapt resource value: 0x7F080023
			public const int btnFifty = 2131230755;

			// aapt resource value: 0x7F080024
			public const int btnFilter = 2131230756;

			// aapt resource value: 0x7F080025
			public const int btnFindZeroAngle = 2131230757;

			// aapt resource value: 0x7F080026
			public const int btnFiringAzimuth = 2131230758;

			// aapt resource value: 0x7F080027
			public const int btnFiringAzimuthSetAll = 2131230759;

			// aapt resource value: 0x7F080028
			public const int btnForgotPassword = 2131230760;

			// aapt resource value: 0x7F080029
			public const int btnFourDof = 2131230761;

			// aapt resource value: 0x7F08002A
			public const int btnFourDofInfo = 2131230762;

			// aapt resource value: 0x7F08002B
			public const int btnG1 = 2131230763;

			// aapt resource value: 0x7F08002C
			public const int btnG7 = 2131230764;

			// aapt resource value: 0x7F08002D
			public const int btnGAInfo = 2131230765;

			// aapt resource value: 0x7F08002E
			public const int btnGreen = 2131230766;

			// aapt resource value: 0x7F08002F
			public const int btnHelpInfo = 2131230767;

			// aapt resource value: 0x7F080030
			public const int btnHigh = 2131230768;

			// aapt resource value: 0x7F080031
			public const int btnHuds = 2131230769;

			// aapt resource value: 0x7F080032
			public const int btnHundred = 2131230770;

			// aapt resource value: 0x7F080033
			public const int btnImgDelete = 2131230771;

			// aapt resource value: 0x7F080034
			public const int btnInfo = 2131230772;

			// aapt resource value: 0x7F080035
			public const int btnInputInfo = 2131230773;

			// aapt resource value: 0x7F080036
			public const int btnLockKestrel = 2131230774;

			// aapt resource value: 0x7F080037
			public const int btnLogin = 2131230775;

			// aapt resource value: 0x7F080038
			public const int btnLow = 2131230776;

			// aapt resource value: 0x7F080039
			public const int btnManualSelection = 2131230777;

			// aapt resource value: 0x7F08003A
			public const int btnMenu = 2131230778;

			// aapt resource value: 0x7F08003B
			public const int btnMoreInfo = 2131230779;

			// aapt resource value: 0x7F08003C
			public const int btnNext = 2131230780;

			// aapt resource value: 0x7F08003D
			public const int btnNoSelection = 2131230781;

			// aapt resource value: 0x7F08003E
			public const int btnOrange = 2131230782;

			// aapt resource value: 0x7F08003F
			public const int btnOutputInfo = 2131230783;

			// aapt resource value: 0x7F080040
			public const int btnOverride = 2131230784;

			// aapt resource value: 0x7F080041
			public const int btnPairMeter = 2131230785;

			// aapt resource value: 0x7F080042
			public const int btnPink = 2131230786;

			// aapt resource value: 0x7F080043
			public const int btnPrevious = 2131230787;

			// aapt resource value: 0x7F080044
			public const int btnPurple = 2131230788;

			// aapt resource value: 0x7F080045
			public const int btnRed = 2131230789;

			// aapt resource value: 0x7F080046
			public const int btnRegister = 2131230790;

			// aapt resource value: 0x7F080047
			public const int btnRemove = 2131230791;

			// aapt resource value: 0x7F080048
			public const int btnResetView = 2131230792;

			// aapt resource value: 0x7F080049
			public const int btnRifle = 2131230793;

			// aapt resource value: 0x7F08004A
			public const int btnSave = 2131230794;

			// aapt resource value: 0x7F08004B
			public const int btnSaveMultiple = 2131230795;

			// aapt resource value: 0x7F08004C
			public const int btnSet = 2131230796;

			// aapt resource value: 0x7F08004D
			public const int btnSetDefault = 2131230797;

			// aapt resource value: 0x7F08004E
			public const int btnShare = 2131230798;

			// aapt resource value: 0x7F08004F
			public const int btnShootingAngle = 2131230799;

			// aapt resource value: 0x7F080050
			public const int btnShootingAngleSetAll = 2131230800;

			// aapt resource value: 0x7F080051
			public const int btnShot = 2131230801;

			// aapt resource value: 0x7F080052
			public const int btnShowHideOverlay = 2131230802;

			// aapt resource value: 0x7F080053
			public const int btnSignOut = 2131230803;

			// aapt resource value: 0x7F080054
			public const int btnSkip = 2131230804;

			// aapt resource value: 0x7F080055
			public const int btnStartStop = 2131230805;

			// aapt resource value: 0x7F080056
			public const int btnSyncNow = 2131230806;

			// aapt resource value: 0x7F080057
			public const int btnTakePhoto = 2131230807;

			// aapt resource value: 0x7F080058
			public const int btnTen = 2131230808;

			// aapt resource value: 0x7F080059
			public const int btnToggleFlash = 2131230809;

			// aapt resource value: 0x7F08005A
			public const int btnTwenty = 2131230810;

			// aapt resource value: 0x7F08005B
			public const int btnTwentyFive = 2131230811;

			// aapt resource value: 0x7F08005C
			public const int btnUnits = 2131230812;

			// aapt resource value: 0x7F08005D
			public const int btnUp = 2131230813;

			// aapt resource value: 0x7F08005E
			public const int btnUseActualComeUp = 2131230814;

			// aapt resource value: 0x7F08005F
			public const int btnUseBc = 2131230815;

			// aapt resource value: 0x7F080060
			public const int btnUseImpactLocation = 2131230816;

			// aapt resource value: 0x7F080061
			public const int btnUseZeroAngle = 2131230817;

			// aapt resource value: 0x7F080062
			public const int btnViewFullTable = 2131230818;

			// aapt resource value: 0x7F080063
			public const int btnWebInfo = 2131230819;

			// aapt resource value: 0x7F080064
			public const int btnWindDirectionSetAll = 2131230820;

			// aapt resource value: 0x7F080065
			public const int btnWindSpeedSetAll = 2131230821;

			// aapt resource value: 0x7F080066
			public const int btnYellow = 2131230822;

			// aapt resource value: 0x7F080067
			public const int bulletBcText = 2131230823;

			// aapt resource value: 0x7F080068
			public const int bulletName = 2131230824;

			// aapt resource value: 0x7F080069
			public const int BuyNow = 2131230825;

			// aapt resource value: 0x7F08006A
			public const int cdDirection = 2131230826;

			// aapt resource value: 0x7F08006B
			public const int cdTargetDirection = 2131230827;

			// aapt resource value: 0x7F08006C
			public const int cdWindDirection = 2131230828;

			// aapt resource value: 0x7F08006D
			public const int ciIndicator = 2131230829;

			// aapt resource value: 0x7F08006E
			public const int content_frame = 2131230830;

			// aapt resource value: 0x7F08006F
			public const int csradClickerButton = 2131230831;

			// aapt resource value: 0x7F080070
			public const int customListLv = 2131230832;

			// aapt resource value: 0x7F080071
			public const int DialogMessage = 2131230833;

			// aapt resource value: 0x7F080072
			public const int DialogTitle = 2131230834;

			// aapt resource value: 0x7F080073
			public const int dlDrawer = 2131230835;

			// aapt resource value: 0x7F080074
			public const int dvDistance = 2131230836;

			// aapt resource value: 0x7F080075
			public const int favoriteLayoutCartridgeText = 2131230837;

			// aapt resource value: 0x7F080076
			public const int favoriteLayoutGunImage = 2131230838;

			// aapt resource value: 0x7F080077
			public const int favoriteLayoutNameText = 2131230839;

			// aapt resource value: 0x7F080078
			public const int favoriteLayoutScopeText = 2131230840;

			// aapt resource value: 0x7F080079
			public const int favoriteShootingOptionLayout = 2131230841;

			// aapt resource value: 0x7F08007A
			public const int first = 2131230842;

			// aapt resource value: 0x7F08007B
			public const int flContent = 2131230843;

			// aapt resource value: 0x7F08007C
			public const int flMenuContainer = 2131230844;

			// aapt resource value: 0x7F08007D
			public const int hdvTargetSpeed = 2131230845;

			// aapt resource value: 0x7F08007E
			public const int hdvWindSpeed = 2131230846;

			// aapt resource value: 0x7F08007F
			public const int homeLayout = 2131230847;

			// aapt resource value: 0x7F080080
			public const int imageView1 = 2131230848;

			// aapt resource value: 0x7F080081
			public const int img_icon = 2131230849;

			// aapt resource value: 0x7F080082
			public const int imgAddHit = 2131230850;

			// aapt resource value: 0x7F080083
			public const int imgAddPoint1 = 2131230851;

			// aapt resource value: 0x7F080084
			public const int imgAddPoint2 = 2131230852;

			// aapt resource value: 0x7F080085
			public const int imgAddTarget = 2131230853;

			// aapt resource value: 0x7F080086
			public const int imgArrow = 2131230854;

			// aapt resource value: 0x7F080087
			public const int imgBackground = 2131230855;

			// aapt resource value: 0x7F080088
			public const int imgCenter = 2131230856;

			// aapt resource value: 0x7F080089
			public const int imgCheckMark = 2131230857;

			// aapt resource value: 0x7F08008A
			public const int imgCode = 2131230858;

			// aapt resource value: 0x7F08008B
			public const int imgComeUpArrow = 2131230859;

			// aapt resource value: 0x7F08008C
			public const int imgCompass = 2131230860;

			// aapt resource value: 0x7F08008D
			public const int imgDelete = 2131230861;

			// aapt resource value: 0x7F08008E
			public const int imgDiameterEditIcon = 2131230862;

			// aapt resource value: 0x7F08008F
			public const int imgDistanceEdit = 2131230863;

			// aapt resource value: 0x7F080090
			public const int imgEditPoint1 = 2131230864;

			// aapt resource value: 0x7F080091
			public const int imgEditPoint2 = 2131230865;

			// aapt resource value: 0x7F080092
			public const int imgEditTarget = 2131230866;

			// aapt resource value: 0x7F080093
			public const int imgFavoriteEditView = 2131230867;

			// aapt resource value: 0x7F080094
			public const int imgFunnel = 2131230868;

			// aapt resource value: 0x7F080095
			public const int imgGun = 2131230869;

			// aapt resource value: 0x7F080096
			public const int imgHitColor = 2131230870;

			// aapt resource value: 0x7F080097
			public const int imgIcon = 2131230871;

			// aapt resource value: 0x7F080098
			public const int imgImage = 2131230872;

			// aapt resource value: 0x7F080099
			public const int imgLine = 2131230873;

			// aapt resource value: 0x7F08009A
			public const int imgPhotoPreview = 2131230874;

			// aapt resource value: 0x7F08009B
			public const int imgPointer = 2131230875;

			// aapt resource value: 0x7F08009C
			public const int imgTargetColor = 2131230876;

			// aapt resource value: 0x7F08009D
			public const int imgTargetImage = 2131230877;

			// aapt resource value: 0x7F08009E
			public const int imgViewIcon = 2131230878;

			// aapt resource value: 0x7F08009F
			public const int imgWindageArrow = 2131230879;

			// aapt resource value: 0x7F0800A0
			public const int impactlocationsitem_btnDelete = 2131230880;

			// aapt resource value: 0x7F0800A1
			public const int impactlocationsitem_ibOptions = 2131230881;

			// aapt resource value: 0x7F0800A2
			public const int impactlocationsitem_imgAnalyzed = 2131230882;

			// aapt resource value: 0x7F0800A3
			public const int impactlocationsitem_llContent = 2131230883;

			// aapt resource value: 0x7F0800A4
			public const int impactlocationsitem_llOptions = 2131230884;

			// aapt resource value: 0x7F0800A5
			public const int impactlocationsitem_pbLoading = 2131230885;

			// aapt resource value: 0x7F0800A6
			public const int impactlocationsitem_tvDate = 2131230886;

			// aapt resource value: 0x7F0800A7
			public const int impactlocationsitem_tvFavorite = 2131230887;

			// aapt resource value: 0x7F0800A8
			public const int impactlocationsitem_tvTitle = 2131230888;

			// aapt resource value: 0x7F0800A9
			public const int input1 = 2131230889;

			// aapt resource value: 0x7F0800AA
			public const int ivComeUp = 2131230890;

			// aapt resource value: 0x7F0800AB
			public const int ivWindage = 2131230891;

			// aapt resource value: 0x7F0800AC
			public const int label = 2131230892;

			// aapt resource value: 0x7F0800AD
			public const int lastHelpClick = 2131230893;

			// aapt resource value: 0x7F0800AE
			public const int layoutSelected = 2131230894;

			// aapt resource value: 0x7F0800AF
			public const int lbl_info = 2131230895;

			// aapt resource value: 0x7F0800B0
			public const int lbl_label = 2131230896;

			// aapt resource value: 0x7F0800B1
			public const int lbl_title = 2131230897;

			// aapt resource value: 0x7F0800B2
			public const int lbl_units = 2131230898;

			// aapt resource value: 0x7F0800B3
			public const int lbl_value = 2131230899;

			// aapt resource value: 0x7F0800B4
			public const int lblAerodynamicJump = 2131230900;

			// aapt resource value: 0x7F0800B5
			public const int lblAltitude = 2131230901;

			// aapt resource value: 0x7F0800B6
			public const int lblAngle = 2131230902;

			// aapt resource value: 0x7F0800B7
			public const int lblAxialFormFactor = 2131230903;

			// aapt resource value: 0x7F0800B8
			public const int lblAzimuthOfFire = 2131230904;

			// aapt resource value: 0x7F0800B9
			public const int lblBody = 2131230905;

			// aapt resource value: 0x7F0800BA
			public const int lblBoreDiameter = 2131230906;

			// aapt resource value: 0x7F0800BB
			public const int lblBullet = 2131230907;

			// aapt resource value: 0x7F0800BC
			public const int lblBulletTitle = 2131230908;

			// aapt resource value: 0x7F0800BD
			public const int lblCancel = 2131230909;

			// aapt resource value: 0x7F0800BE
			public const int lblCDTargetDirection = 2131230910;

			// aapt resource value: 0x7F0800BF
			public const int lblComeUp = 2131230911;

			// aapt resource value: 0x7F0800C0
			public const int lblComeUpTitle = 2131230912;

			// aapt resource value: 0x7F0800C1
			public const int lblContent = 2131230913;

			// aapt resource value: 0x7F0800C2
			public const int lblCopyright = 2131230914;

			// aapt resource value: 0x7F0800C3
			public const int lblDate = 2131230915;

			// aapt resource value: 0x7F0800C4
			public const int lblDegrees = 2131230916;

			// aapt resource value: 0x7F0800C5
			public const int lblDescription = 2131230917;

			// aapt resource value: 0x7F0800C6
			public const int lblDetails = 2131230918;

			// aapt resource value: 0x7F0800C7
			public const int lblDevice = 2131230919;

			// aapt resource value: 0x7F0800C8
			public const int lblDialAngleUnits = 2131230920;

			// aapt resource value: 0x7F0800C9
			public const int lblDialWindDirection = 2131230921;

			// aapt resource value: 0x7F0800CA
			public const int lblDistance = 2131230922;

			// aapt resource value: 0x7F0800CB
			public const int lblDistanceTraveled = 2131230923;

			// aapt resource value: 0x7F0800CC
			public const int lblDistanceTraveledUnits = 2131230924;

			// aapt resource value: 0x7F0800CD
			public const int lblDragFunction = 2131230925;

			// aapt resource value: 0x7F0800CE
			public const int lblEarthLatitude = 2131230926;

			// aapt resource value: 0x7F0800CF
			public const int lblElevationOffset = 2131230927;

			// aapt resource value: 0x7F0800D0
			public const int lblEnergy = 2131230928;

			// aapt resource value: 0x7F0800D1
			public const int lblEnvironmentVariables = 2131230929;

			// aapt resource value: 0x7F0800D2
			public const int lblExtraHeader = 2131230930;

			// aapt resource value: 0x7F0800D3
			public const int lblFavorite = 2131230931;

			// aapt resource value: 0x7F0800D4
			public const int lblFavoriteName = 2131230932;

			// aapt resource value: 0x7F0800D5
			public const int lblFiringAzimuth = 2131230933;

			// aapt resource value: 0x7F0800D6
			public const int lblFiringAzimuthWarning = 2131230934;

			// aapt resource value: 0x7F0800D7
			public const int lblGroup = 2131230935;

			// aapt resource value: 0x7F0800D8
			public const int lblGyro = 2131230936;

			// aapt resource value: 0x7F0800D9
			public const int lblHeader = 2131230937;

			// aapt resource value: 0x7F0800DA
			public const int lblHelp = 2131230938;

			// aapt resource value: 0x7F0800DB
			public const int lblHighLow = 2131230939;

			// aapt resource value: 0x7F0800DC
			public const int lblHumidity = 2131230940;

			// aapt resource value: 0x7F0800DD
			public const int lblImpactHeight = 2131230941;

			// aapt resource value: 0x7F0800DE
			public const int lblImpactNumber = 2131230942;

			// aapt resource value: 0x7F0800DF
			public const int lblInches = 2131230943;

			// aapt resource value: 0x7F0800E0
			public const int lblInput = 2131230944;

			// aapt resource value: 0x7F0800E1
			public const int lblInputUnits = 2131230945;

			// aapt resource value: 0x7F0800E2
			public const int lblInstructions = 2131230946;

			// aapt resource value: 0x7F0800E3
			public const int lblKestrel = 2131230947;

			// aapt resource value: 0x7F0800E4
			public const int lblLabel = 2131230948;

			// aapt resource value: 0x7F0800E5
			public const int lblLastSync = 2131230949;

			// aapt resource value: 0x7F0800E6
			public const int lblLatitudeTitle = 2131230950;

			// aapt resource value: 0x7F0800E7
			public const int lblListItemText = 2131230951;

			// aapt resource value: 0x7F0800E8
			public const int lblMessage = 2131230952;

			// aapt resource value: 0x7F0800E9
			public const int lblMOA = 2131230953;

			// aapt resource value: 0x7F0800EA
			public const int lblMoverSpeed = 2131230954;

			// aapt resource value: 0x7F0800EB
			public const int lblMoverSpeedUnits = 2131230955;

			// aapt resource value: 0x7F0800EC
			public const int lblMRADs = 2131230956;

			// aapt resource value: 0x7F0800ED
			public const int lblNewItemCount = 2131230957;

			// aapt resource value: 0x7F0800EE
			public const int lblNoWindTrajectory = 2131230958;

			// aapt resource value: 0x7F0800EF
			public const int lblNumber = 2131230959;

			// aapt resource value: 0x7F0800F0
			public const int lblOutputUnits = 2131230960;

			// aapt resource value: 0x7F0800F1
			public const int lblOverlayDistance = 2131230961;

			// aapt resource value: 0x7F0800F2
			public const int lblPairDevice = 2131230962;

			// aapt resource value: 0x7F0800F3
			public const int lblPairMeter = 2131230963;

			// aapt resource value: 0x7F0800F4
			public const int lblParagraph1 = 2131230964;

			// aapt resource value: 0x7F0800F5
			public const int lblParameterName = 2131230965;

			// aapt resource value: 0x7F0800F6
			public const int lblParameterValue = 2131230966;

			// aapt resource value: 0x7F0800F7
			public const int lblPressure = 2131230967;

			// aapt resource value: 0x7F0800F8
			public const int lblRadius = 2131230968;

			// aapt resource value: 0x7F0800F9
			public const int lblRange = 2131230969;

			// aapt resource value: 0x7F0800FA
			public const int lblResult = 2131230970;

			// aapt resource value: 0x7F0800FB
			public const int lblResultsIn = 2131230971;

			// aapt resource value: 0x7F0800FC
			public const int lblSelectDistanceTraveledUnit = 2131230972;

			// aapt resource value: 0x7F0800FD
			public const int lblSensitivityFactor = 2131230973;

			// aapt resource value: 0x7F0800FE
			public const int lblShootingAngle = 2131230974;

			// aapt resource value: 0x7F0800FF
			public const int lblSpinDrift = 2131230975;

			// aapt resource value: 0x7F080100
			public const int lblTableHeader = 2131230976;

			// aapt resource value: 0x7F080101
			public const int lblTag = 2131230977;

			// aapt resource value: 0x7F080102
			public const int lblTargetDegrees = 2131230978;

			// aapt resource value: 0x7F080103
			public const int lblTargetDirection = 2131230979;

			// aapt resource value: 0x7F080104
			public const int lblTargetDistance = 2131230980;

			// aapt resource value: 0x7F080105
			public const int lblTargetDistanceUnits = 2131230981;

			// aapt resource value: 0x7F080106
			public const int lblTargetSpeed = 2131230982;

			// aapt resource value: 0x7F080107
			public const int lblTemp = 2131230983;

			// aapt resource value: 0x7F080108
			public const int lblText = 2131230984;

			// aapt resource value: 0x7F080109
			public const int lblTimeOfFlight = 2131230985;

			// aapt resource value: 0x7F08010A
			public const int lblTimerStartStop = 2131230986;

			// aapt resource value: 0x7F08010B
			public const int lblTitle = 2131230987;

			// aapt resource value: 0x7F08010C
			public const int lblTitle1 = 2131230988;

			// aapt resource value: 0x7F08010D
			public const int lblTitle2 = 2131230989;

			// aapt resource value: 0x7F08010E
			public const int lblTitle3 = 2131230990;

			// aapt resource value: 0x7F08010F
			public const int lblTitle4 = 2131230991;

			// aapt resource value: 0x7F080110
			public const int lblTitle5 = 2131230992;

			// aapt resource value: 0x7F080111
			public const int lblTitle6 = 2131230993;

			// aapt resource value: 0x7F080112
			public const int lblTopText = 2131230994;

			// aapt resource value: 0x7F080113
			public const int lblTotalComeUp = 2131230995;

			// aapt resource value: 0x7F080114
			public const int lblTotalWindage = 2131230996;

			// aapt resource value: 0x7F080115
			public const int lblUnits = 2131230997;

			// aapt resource value: 0x7F080116
			public const int lblUnitsBottom = 2131230998;

			// aapt resource value: 0x7F080117
			public const int lblUnitsLeft = 2131230999;

			// aapt resource value: 0x7F080118
			public const int lblUnitsRight = 2131231000;

			// aapt resource value: 0x7F080119
			public const int lblUnitsTop = 2131231001;

			// aapt resource value: 0x7F08011A
			public const int lblUsername = 2131231002;

			// aapt resource value: 0x7F08011B
			public const int lblValue = 2131231003;

			// aapt resource value: 0x7F08011C
			public const int lblValue1 = 2131231004;

			// aapt resource value: 0x7F08011D
			public const int lblValue2 = 2131231005;

			// aapt resource value: 0x7F08011E
			public const int lblValue3 = 2131231006;

			// aapt resource value: 0x7F08011F
			public const int lblValue4 = 2131231007;

			// aapt resource value: 0x7F080120
			public const int lblValue5 = 2131231008;

			// aapt resource value: 0x7F080121
			public const int lblValue6 = 2131231009;

			// aapt resource value: 0x7F080122
			public const int lblVelocity = 2131231010;

			// aapt resource value: 0x7F080123
			public const int lblVersion = 2131231011;

			// aapt resource value: 0x7F080124
			public const int lblWidthHeight = 2131231012;

			// aapt resource value: 0x7F080125
			public const int lblWind = 2131231013;

			// aapt resource value: 0x7F080126
			public const int lblWindageInches = 2131231014;

			// aapt resource value: 0x7F080127
			public const int lblWindageOffset = 2131231015;

			// aapt resource value: 0x7F080128
			public const int lblWindDirection = 2131231016;

			// aapt resource value: 0x7F080129
			public const int lblWindDrift = 2131231017;

			// aapt resource value: 0x7F08012A
			public const int lblWindDriftTitle = 2131231018;

			// aapt resource value: 0x7F08012B
			public const int lblWindSpeed = 2131231019;

			// aapt resource value: 0x7F08012C
			public const int lblWindUnit = 2131231020;

			// aapt resource value: 0x7F08012D
			public const int ListVideos_webview = 2131231021;

			// aapt resource value: 0x7F08012E
			public const int ll_Inches = 2131231022;

			// aapt resource value: 0x7F08012F
			public const int ll_MOA = 2131231023;

			// aapt resource value: 0x7F080130
			public const int ll_MRAD = 2131231024;

			// aapt resource value: 0x7F080131
			public const int llAerodynamicJump = 2131231025;

			// aapt resource value: 0x7F080132
			public const int llAtmosphericZeroInputs = 2131231026;

			// aapt resource value: 0x7F080133
			public const int llAverage = 2131231027;

			// aapt resource value: 0x7F080134
			public const int llAxialFormFactor = 2131231028;

			// aapt resource value: 0x7F080135
			public const int llBoreDiameter = 2131231029;

			// aapt resource value: 0x7F080136
			public const int llBullet = 2131231030;

			// aapt resource value: 0x7F080137
			public const int llCalculators = 2131231031;

			// aapt resource value: 0x7F080138
			public const int llCenterMarker = 2131231032;

			// aapt resource value: 0x7F080139
			public const int llConnected = 2131231033;

			// aapt resource value: 0x7F08013A
			public const int llContainer = 2131231034;

			// aapt resource value: 0x7F08013B
			public const int llContent = 2131231035;

			// aapt resource value: 0x7F08013C
			public const int llCustomLoad = 2131231036;

			// aapt resource value: 0x7F08013D
			public const int llData = 2131231037;

			// aapt resource value: 0x7F08013E
			public const int llDetails = 2131231038;

			// aapt resource value: 0x7F08013F
			public const int llDialsContainer = 2131231039;

			// aapt resource value: 0x7F080140
			public const int llEditUnits = 2131231040;

			// aapt resource value: 0x7F080141
			public const int llGroupData = 2131231041;

			// aapt resource value: 0x7F080142
			public const int llGroupTitle = 2131231042;

			// aapt resource value: 0x7F080143
			public const int llGunImage = 2131231043;

			// aapt resource value: 0x7F080144
			public const int llGyro = 2131231044;

			// aapt resource value: 0x7F080145
			public const int llIndicatorContainer = 2131231045;

			// aapt resource value: 0x7F080146
			public const int llItems = 2131231046;

			// aapt resource value: 0x7F080147
			public const int llLeftTwist = 2131231047;

			// aapt resource value: 0x7F080148
			public const int llMain = 2131231048;

			// aapt resource value: 0x7F080149
			public const int llMarker1 = 2131231049;

			// aapt resource value: 0x7F08014A
			public const int llMarker2 = 2131231050;

			// aapt resource value: 0x7F08014B
			public const int llNoWindTrajectory = 2131231051;

			// aapt resource value: 0x7F08014C
			public const int llOffline = 2131231052;

			// aapt resource value: 0x7F08014D
			public const int llOverlay = 2131231053;

			// aapt resource value: 0x7F08014E
			public const int llPairDevice = 2131231054;

			// aapt resource value: 0x7F08014F
			public const int llPairMeter = 2131231055;

			// aapt resource value: 0x7F080150
			public const int llPoints = 2131231056;

			// aapt resource value: 0x7F080151
			public const int llResultsContainer = 2131231057;

			// aapt resource value: 0x7F080152
			public const int llResultsGrid = 2131231058;

			// aapt resource value: 0x7F080153
			public const int llResultsIn = 2131231059;

			// aapt resource value: 0x7F080154
			public const int llRifleParameters = 2131231060;

			// aapt resource value: 0x7F080155
			public const int llSpinDrift = 2131231061;

			// aapt resource value: 0x7F080156
			public const int llUnits = 2131231062;

			// aapt resource value: 0x7F080157
			public const int llWarning = 2131231063;

			// aapt resource value: 0x7F080158
			public const int llWindageOffset = 2131231064;

			// aapt resource value: 0x7F080159
			public const int llWindDrift = 2131231065;

			// aapt resource value: 0x7F08015A
			public const int lvAmmo = 2131231066;

			// aapt resource value: 0x7F08015B
			public const int lvAnalyses = 2131231067;

			// aapt resource value: 0x7F08015C
			public const int lvBullets = 2131231068;

			// aapt resource value: 0x7F08015D
			public const int lvDevices = 2131231069;

			// aapt resource value: 0x7F08015E
			public const int lvDial = 2131231070;

			// aapt resource value: 0x7F08015F
			public const int lvFactors = 2131231071;

			// aapt resource value: 0x7F080160
			public const int lvFavorites = 2131231072;

			// aapt resource value: 0x7F080161
			public const int lvFilters = 2131231073;

			// aapt resource value: 0x7F080162
			public const int lvHelp = 2131231074;

			// aapt resource value: 0x7F080163
			public const int lvItems = 2131231075;

			// aapt resource value: 0x7F080164
			public const int lvMenu = 2131231076;

			// aapt resource value: 0x7F080165
			public const int lvNotifications = 2131231077;

			// aapt resource value: 0x7F080166
			public const int lvParameters = 2131231078;

			// aapt resource value: 0x7F080167
			public const int lvRange = 2131231079;

			// aapt resource value: 0x7F080168
			public const int lvSelection = 2131231080;

			// aapt resource value: 0x7F080169
			public const int lvShots = 2131231081;

			// aapt resource value: 0x7F08016A
			public const int lvTable = 2131231082;

			// aapt resource value: 0x7F08016B
			public const int lvTargets = 2131231083;

			// aapt resource value: 0x7F08016C
			public const int lytRootView = 2131231084;

			// aapt resource value: 0x7F08016D
			public const int navbar = 2131231085;

			// aapt resource value: 0x7F08016E
			public const int NoThanks = 2131231086;

			// aapt resource value: 0x7F08016F
			public const int previewView = 2131231087;

			// aapt resource value: 0x7F080170
			public const int RestorePurchases = 2131231088;

			// aapt resource value: 0x7F080171
			public const int rgToggle = 2131231089;

			// aapt resource value: 0x7F080172
			public const int rl4DofCalculator = 2131231090;

			// aapt resource value: 0x7F080173
			public const int rlAmmoLibrary = 2131231091;

			// aapt resource value: 0x7F080174
			public const int rlAxialFormFactor = 2131231092;

			// aapt resource value: 0x7F080175
			public const int rlAzimuthOfFire = 2131231093;

			// aapt resource value: 0x7F080176
			public const int rlBaselineTemperature = 2131231094;

			// aapt resource value: 0x7F080177
			public const int rlBoreDiameter = 2131231095;

			// aapt resource value: 0x7F080178
			public const int rlBottomLeft = 2131231096;

			// aapt resource value: 0x7F080179
			public const int rlBottomRight = 2131231097;

			// aapt resource value: 0x7F08017A
			public const int rlBullet = 2131231098;

			// aapt resource value: 0x7F08017B
			public const int rlComeUp = 2131231099;

			// aapt resource value: 0x7F08017C
			public const int rlCompass = 2131231100;

			// aapt resource value: 0x7F08017D
			public const int rlContainer = 2131231101;

			// aapt resource value: 0x7F08017E
			public const int rlContent = 2131231102;

			// aapt resource value: 0x7F08017F
			public const int rlDialAngleUnits = 2131231103;

			// aapt resource value: 0x7F080180
			public const int rlDimView = 2131231104;

			// aapt resource value: 0x7F080181
			public const int rlDragFunction = 2131231105;

			// aapt resource value: 0x7F080182
			public const int rlEarthLatitude = 2131231106;

			// aapt resource value: 0x7F080183
			public const int rlEmail = 2131231107;

			// aapt resource value: 0x7F080184
			public const int rlExistingFavorite = 2131231108;

			// aapt resource value: 0x7F080185
			public const int rlFavorite = 2131231109;

			// aapt resource value: 0x7F080186
			public const int rlFindZeroAngle = 2131231110;

			// aapt resource value: 0x7F080187
			public const int rlHelp = 2131231111;

			// aapt resource value: 0x7F080188
			public const int rlInputUnits = 2131231112;

			// aapt resource value: 0x7F080189
			public const int rlLong = 2131231113;

			// aapt resource value: 0x7F08018A
			public const int rlMeasurementPoints = 2131231114;

			// aapt resource value: 0x7F08018B
			public const int rlOutputUnits = 2131231115;

			// aapt resource value: 0x7F08018C
			public const int rlPassword = 2131231116;

			// aapt resource value: 0x7F08018D
			public const int rlPhotoContainer = 2131231117;

			// aapt resource value: 0x7F08018E
			public const int rlResultsIn = 2131231118;

			// aapt resource value: 0x7F08018F
			public const int rlRoot = 2131231119;

			// aapt resource value: 0x7F080190
			public const int rlSelectDistanceTraveledUnit = 2131231120;

			// aapt resource value: 0x7F080191
			public const int rlSelectUnit = 2131231121;

			// aapt resource value: 0x7F080192
			public const int rlSensitivityFactor = 2131231122;

			// aapt resource value: 0x7F080193
			public const int rlShort = 2131231123;

			// aapt resource value: 0x7F080194
			public const int rlSlider = 2131231124;

			// aapt resource value: 0x7F080195
			public const int rlStandardCalculator = 2131231125;

			// aapt resource value: 0x7F080196
			public const int rlStartStop = 2131231126;

			// aapt resource value: 0x7F080197
			public const int rlTakePhoto = 2131231127;

			// aapt resource value: 0x7F080198
			public const int rlTarget = 2131231128;

			// aapt resource value: 0x7F080199
			public const int rlTargetDirection = 2131231129;

			// aapt resource value: 0x7F08019A
			public const int rlTargetSpeed = 2131231130;

			// aapt resource value: 0x7F08019B
			public const int rlToggle = 2131231131;

			// aapt resource value: 0x7F08019C
			public const int rlUnits = 2131231132;

			// aapt resource value: 0x7F08019D
			public const int rlWebsite = 2131231133;

			// aapt resource value: 0x7F08019E
			public const int rlWeight = 2131231134;

			// aapt resource value: 0x7F08019F
			public const int rlWindage = 2131231135;

			// aapt resource value: 0x7F0801A0
			public const int rlWindUnits = 2131231136;

			// aapt resource value: 0x7F0801A1
			public const int rv_dial = 2131231137;

			// aapt resource value: 0x7F0801A2
			public const int rvCards = 2131231138;

			// aapt resource value: 0x7F0801A3
			public const int rvHuds = 2131231139;

			// aapt resource value: 0x7F0801A4
			public const int sbValue = 2131231140;

			// aapt resource value: 0x7F0801A5
			public const int scrollView1 = 2131231141;

			// aapt resource value: 0x7F0801A6
			public const int sliderViewGroup = 2131231142;

			// aapt resource value: 0x7F0801A7
			public const int srlRefresh = 2131231143;

			// aapt resource value: 0x7F0801A8
			public const int srlRefreshGroupAnalyses = 2131231144;

			// aapt resource value: 0x7F0801A9
			public const int svContainer = 2131231145;

			// aapt resource value: 0x7F0801AA
			public const int svScroller = 2131231146;

			// aapt resource value: 0x7F0801AB
			public const int sw_Units = 2131231147;

			// aapt resource value: 0x7F0801AC
			public const int swAccept1 = 2131231148;

			// aapt resource value: 0x7F0801AD
			public const int swAccept2 = 2131231149;

			// aapt resource value: 0x7F0801AE
			public const int swAutoSync = 2131231150;

			// aapt resource value: 0x7F0801AF
			public const int swEarthEffects = 2131231151;

			// aapt resource value: 0x7F0801B0
			public const int swLeftTwist = 2131231152;

			// aapt resource value: 0x7F0801B1
			public const int swMovingTargetEnable = 2131231153;

			// aapt resource value: 0x7F0801B2
			public const int swReceiveUpdates = 2131231154;

			// aapt resource value: 0x7F0801B3
			public const int swTempeatureSensitivityFactor = 2131231155;

			// aapt resource value: 0x7F0801B4
			public const int swToggle = 2131231156;

			// aapt resource value: 0x7F0801B5
			public const int swUseGps = 2131231157;

			// aapt resource value: 0x7F0801B6
			public const int swUseKestrel = 2131231158;

			// aapt resource value: 0x7F0801B7
			public const int swUseZeroAngle = 2131231159;

			// aapt resource value: 0x7F0801B8
			public const int textureView = 2131231160;

			// aapt resource value: 0x7F0801B9
			public const int toggle = 2131231161;

			// aapt resource value: 0x7F0801BA
			public const int tvName = 2131231162;

			// aapt resource value: 0x7F0801BB
			public const int tvPopUpLabel = 2131231163;

			// aapt resource value: 0x7F0801BC
			public const int tvSubName = 2131231164;

			// aapt resource value: 0x7F0801BD
			public const int txt_email = 2131231165;

			// aapt resource value: 0x7F0801BE
			public const int txt_interval = 2131231166;

			// aapt resource value: 0x7F0801BF
			public const int txt_max_range = 2131231167;

			// aapt resource value: 0x7F0801C0
			public const int txtAverage = 2131231168;

			// aapt resource value: 0x7F0801C1
			public const int txtBallisticsCoefficient = 2131231169;

			// aapt resource value: 0x7F0801C2
			public const int txtBaselineTemperature = 2131231170;

			// aapt resource value: 0x7F0801C3
			public const int txtBoreDiameter = 2131231171;

			// aapt resource value: 0x7F0801C4
			public const int txtComeUp = 2131231172;

			// aapt resource value: 0x7F0801C5
			public const int txtConfirmPassword = 2131231173;

			// aapt resource value: 0x7F0801C6
			public const int txtCustomValue = 2131231174;

			// aapt resource value: 0x7F0801C7
			public const int txtDiameter = 2131231175;

			// aapt resource value: 0x7F0801C8
			public const int txtDistance = 2131231176;

			// aapt resource value: 0x7F0801C9
			public const int txtDistanceTitle = 2131231177;

			// aapt resource value: 0x7F0801CA
			public const int txtDistanceTraveled = 2131231178;

			// aapt resource value: 0x7F0801CB
			public const int txtEditText = 2131231179;

			// aapt resource value: 0x7F0801CC
			public const int txtElevation = 2131231180;

			// aapt resource value: 0x7F0801CD
			public const int txtElevationTitle = 2131231181;

			// aapt resource value: 0x7F0801CE
			public const int txtEmail = 2131231182;

			// aapt resource value: 0x7F0801CF
			public const int txtFirstName = 2131231183;

			// aapt resource value: 0x7F0801D0
			public const int txtGroupTitle = 2131231184;

			// aapt resource value: 0x7F0801D1
			public const int txtGun = 2131231185;

			// aapt resource value: 0x7F0801D2
			public const int txtHeader = 2131231186;

			// aapt resource value: 0x7F0801D3
			public const int txtId = 2131231187;

			// aapt resource value: 0x7F0801D4
			public const int txtInches = 2131231188;

			// aapt resource value: 0x7F0801D5
			public const int txtInput = 2131231189;

			// aapt resource value: 0x7F0801D6
			public const int txtLastName = 2131231190;

			// aapt resource value: 0x7F0801D7
			public const int txtLatitude = 2131231191;

			// aapt resource value: 0x7F0801D8
			public const int txtMaxDistance = 2131231192;

			// aapt resource value: 0x7F0801D9
			public const int txtMeasurementDistance = 2131231193;

			// aapt resource value: 0x7F0801DA
			public const int txtMoa = 2131231194;

			// aapt resource value: 0x7F0801DB
			public const int txtMoverSpeed = 2131231195;

			// aapt resource value: 0x7F0801DC
			public const int txtMrad = 2131231196;

			// aapt resource value: 0x7F0801DD
			public const int txtName = 2131231197;

			// aapt resource value: 0x7F0801DE
			public const int txtOptics = 2131231198;

			// aapt resource value: 0x7F0801DF
			public const int txtPassword = 2131231199;

			// aapt resource value: 0x7F0801E0
			public const int txtSearch = 2131231200;

			// aapt resource value: 0x7F0801E1
			public const int txtSensitivityFactor = 2131231201;

			// aapt resource value: 0x7F0801E2
			public const int txtTargetDirection = 2131231202;

			// aapt resource value: 0x7F0801E3
			public const int txtTargetDistance = 2131231203;

			// aapt resource value: 0x7F0801E4
			public const int txtTargetName = 2131231204;

			// aapt resource value: 0x7F0801E5
			public const int txtTime = 2131231205;

			// aapt resource value: 0x7F0801E6
			public const int txtTitle = 2131231206;

			// aapt resource value: 0x7F0801E7
			public const int txtValue = 2131231207;

			// aapt resource value: 0x7F0801E8
			public const int txtWeight = 2131231208;

			// aapt resource value: 0x7F0801E9
			public const int txtWindage = 2131231209;

			// aapt resource value: 0x7F0801EA
			public const int txtWindageTitle = 2131231210;

			// aapt resource value: 0x7F0801EB
			public const int vpImages = 2131231211;

			// aapt resource value: 0x7F0801EC
			public const int vpInput = 2131231212;

			// aapt resource value: 0x7F0801ED
			public const int vpOnboarding = 2131231213;

			// aapt resource value: 0x7F0801EE
			public const int vpPager = 2131231214;

			// aapt resource value: 0x7F0801EF
			public const int btnNoFavorite = 2131231215;

			// aapt resource value: 0x7F080300
			public const int btnMovingTarget = 2131231488;

			// aapt resource value: 0x7F0801F0
			public const int btnScan = 2131231216;

			// aapt resource value: 0x7F0801F1
			public const int swUseCustomLoad = 2131231217;

			// aapt resource value: 0x7F0801F2
			public const int swUseSensitivityFactor = 2131231218;

			// aapt resource value: 0x7F0801F3
			public const int txtCartridgeOverallLength = 2131231219;

			// aapt resource value: 0x7F0801F4
			public const int txtCase = 2131231220;

			// aapt resource value: 0x7F0801F5
			public const int txtNotes = 2131231221;

			// aapt resource value: 0x7F0801F6
			public const int txtPowder = 2131231222;

			// aapt resource value: 0x7F0801F7
			public const int txtPrimer = 2131231223;

			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Id()
			{

			}
		}

		public partial class Layout
		{

			// aapt resource value: 0x7F0B0000
			public const int AcceptActivity = 2131427328;

			// aapt resource value: 0x7F0B0001
			public const int AccountRequiredActivity = 2131427329;

			// aapt resource value: 0x7F0B0002
			public const int activity_advanced_edit = 2131427330;

			// aapt resource value: 0x7F0B0003
			public const int activity_axial_form_factor = 2131427331;

			// aapt resource value: 0x7F0B0004
			public const int activity_azimuth_of_fire = 2131427332;

			// aapt resource value: 0x7F0B0005
			public const int activity_earth_latitude = 2131427333;

			// aapt resource value: 0x7F0B0006
			public const int activity_impact_location_camera = 2131427334;

			// aapt resource value: 0x7F0B0007
			public const int activity_impact_location_rotate = 2131427335;

			// aapt resource value: 0x7F0B0008
			public const int activity_manual_scroll_selection = 2131427336;

			// aapt resource value: 0x7F0B0009
			public const int activity_notification_details = 2131427337;

			// aapt resource value: 0x7F0B000A
			public const int activity_parameter_toggle = 2131427338;

			// aapt resource value: 0x7F0B000B
			public const int activity_splash = 2131427339;

			// aapt resource value: 0x7F0B000C
			public const int activity_target_details = 2131427340;

			// aapt resource value: 0x7F0B000D
			public const int activity_wind_direction = 2131427341;

			// aapt resource value: 0x7F0B000E
			public const int activity_windazimuth = 2131427342;

			// aapt resource value: 0x7F0B000F
			public const int ad_impactpoint = 2131427343;

			// aapt resource value: 0x7F0B0010
			public const int add_edit_favorite_activity = 2131427344;

			// aapt resource value: 0x7F0B0011
			public const int Ammo = 2131427345;

			// aapt resource value: 0x7F0B0012
			public const int AmmoListItem = 2131427346;

			// aapt resource value: 0x7F0B0013
			public const int AxialFormFactorRowLayout = 2131427347;

			// aapt resource value: 0x7F0B0014
			public const int AxialFormFactorSelectionActivity = 2131427348;

			// aapt resource value: 0x7F0B0015
			public const int BulletItem = 2131427349;

			// aapt resource value: 0x7F0B0016
			public const int CalculateAxialFormFactorActivity = 2131427350;

			// aapt resource value: 0x7F0B0017
			public const int cameraqrcodescan = 2131427351;

			// aapt resource value: 0x7F0B0018
			public const int cell_bullet_filter = 2131427352;

			// aapt resource value: 0x7F0B0019
			public const int cell_help = 2131427353;

			// aapt resource value: 0x7F0B001A
			public const int cell_parameter_toggle = 2131427354;

			// aapt resource value: 0x7F0B001B
			public const int cell_selection_item = 2131427355;

			// aapt resource value: 0x7F0B001C
			public const int CellMenu = 2131427356;

			// aapt resource value: 0x7F0B001D
			public const int circle_dial_view = 2131427357;

			// aapt resource value: 0x7F0B001E
			public const int CreateSensitivityFactor = 2131427358;

			// aapt resource value: 0x7F0B001F
			public const int CustomListDialog = 2131427359;

			// aapt resource value: 0x7F0B0020
			public const int CustomSelectedBcDialog = 2131427360;

			// aapt resource value: 0x7F0B0021
			public const int CustomValueCalculatorPopUp = 2131427361;

			// aapt resource value: 0x7F0B0022
			public const int DeviceCell = 2131427362;

			// aapt resource value: 0x7F0B0023
			public const int DeviceSetup = 2131427363;

			// aapt resource value: 0x7F0B0024
			public const int dialog_main = 2131427364;

			// aapt resource value: 0x7F0B0025
			public const int dialog_search_ammo = 2131427365;

			// aapt resource value: 0x7F0B0026
			public const int DialView = 2131427366;

			// aapt resource value: 0x7F0B0027
			public const int DialViewCell = 2131427367;

			// aapt resource value: 0x7F0B0028
			public const int editinput = 2131427368;

			// aapt resource value: 0x7F0B0029
			public const int FavoritePickerActivity = 2131427369;

			// aapt resource value: 0x7F0B002A
			public const int FavoritePickerItemLayout = 2131427370;

			// aapt resource value: 0x7F0B002B
			public const int ForgotPasswordDialog = 2131427371;

			// aapt resource value: 0x7F0B002C
			public const int FourDofHudLayout = 2131427372;

			// aapt resource value: 0x7F0B002D
			public const int fragment_about = 2131427373;

			// aapt resource value: 0x7F0B002E
			public const int fragment_group_analysis_help = 2131427374;

			// aapt resource value: 0x7F0B002F
			public const int fragment_help = 2131427375;

			// aapt resource value: 0x7F0B0030
			public const int fragment_notifications = 2131427376;

			// aapt resource value: 0x7F0B0031
			public const int FragmentMenu = 2131427377;

			// aapt resource value: 0x7F0B0032
			public const int FragmentSettings = 2131427378;

			// aapt resource value: 0x7F0B0033
			public const int GroupAnalysisColorSelectionLayout = 2131427379;

			// aapt resource value: 0x7F0B0034
			public const int GroupResultRow = 2131427380;

			// aapt resource value: 0x7F0B0035
			public const int HomeScreen = 2131427381;

			// aapt resource value: 0x7F0B0036
			public const int HorizontalDialCell = 2131427382;

			// aapt resource value: 0x7F0B0037
			public const int HorizontalDialView = 2131427383;

			// aapt resource value: 0x7F0B0038
			public const int HudPickerItemLayout = 2131427384;

			// aapt resource value: 0x7F0B0039
			public const int ImageViewPager = 2131427385;

			// aapt resource value: 0x7F0B003A
			public const int ImpactLocationActivityLayout = 2131427386;

			// aapt resource value: 0x7F0B003B
			public const int impactlocations = 2131427387;

			// aapt resource value: 0x7F0B003C
			public const int impactlocations_item = 2131427388;

			// aapt resource value: 0x7F0B003D
			public const int In_App_Purchase_Modal_Dialog = 2131427389;

			// aapt resource value: 0x7F0B003E
			public const int inc_list_item_notifications = 2131427390;

			// aapt resource value: 0x7F0B003F
			public const int InformativeLabelLayout = 2131427391;

			// aapt resource value: 0x7F0B0040
			public const int input_alert_text = 2131427392;

			// aapt resource value: 0x7F0B0041
			public const int InputHelpPopup = 2131427393;

			// aapt resource value: 0x7F0B0042
			public const int InputRangeDialogLayout = 2131427394;

			// aapt resource value: 0x7F0B0043
			public const int LabelledToggleEditText = 2131427395;

			// aapt resource value: 0x7F0B0044
			public const int ListItem = 2131427396;

			// aapt resource value: 0x7F0B0045
			public const int LoginActivity = 2131427397;

			// aapt resource value: 0x7F0B0046
			public const int MainActivity = 2131427398;

			// aapt resource value: 0x7F0B0047
			public const int manual_distance_entry = 2131427399;

			// aapt resource value: 0x7F0B0048
			public const int Menu_ProfileView = 2131427400;

			// aapt resource value: 0x7F0B0049
			public const int modal_axialformfactorresult = 2131427401;

			// aapt resource value: 0x7F0B004A
			public const int modal_rangecardtargetsadd = 2131427402;

			// aapt resource value: 0x7F0B004B
			public const int MovingTargetLayout = 2131427403;

			// aapt resource value: 0x7F0B004C
			public const int Onboarding = 2131427404;

			// aapt resource value: 0x7F0B004D
			public const int OnboardingCell = 2131427405;

			// aapt resource value: 0x7F0B004E
			public const int PickHudActivity = 2131427406;

			// aapt resource value: 0x7F0B004F
			public const int PromptView = 2131427407;

			// aapt resource value: 0x7F0B0050
			public const int RangeCardItem = 2131427408;

			// aapt resource value: 0x7F0B0051
			public const int RangeCardLayout = 2131427409;

			// aapt resource value: 0x7F0B0052
			public const int RangeCardsLayout = 2131427410;

			// aapt resource value: 0x7F0B0053
			public const int RangeCardTargetItem = 2131427411;

			// aapt resource value: 0x7F0B0054
			public const int RangeTableListItem = 2131427412;

			// aapt resource value: 0x7F0B0055
			public const int RegisterActivity = 2131427413;

			// aapt resource value: 0x7F0B0056
			public const int ResultsInModalDialog = 2131427414;

			// aapt resource value: 0x7F0B0057
			public const int RifleParameters = 2131427415;

			// aapt resource value: 0x7F0B0058
			public const int SelectBulletActivity = 2131427416;

			// aapt resource value: 0x7F0B0059
			public const int SensitivityFactorActivity = 2131427417;

			// aapt resource value: 0x7F0B005A
			public const int SetMaxRangeInterval_Modal_Dialog = 2131427418;

			// aapt resource value: 0x7F0B005B
			public const int ShareQRCode = 2131427419;

			// aapt resource value: 0x7F0B005C
			public const int ShootingAngle = 2131427420;

			// aapt resource value: 0x7F0B005D
			public const int ShotView = 2131427421;

			// aapt resource value: 0x7F0B005E
			public const int ShotViewNoToggle = 2131427422;

			// aapt resource value: 0x7F0B005F
			public const int SliderBorder = 2131427423;

			// aapt resource value: 0x7F0B0060
			public const int SliderView = 2131427424;

			// aapt resource value: 0x7F0B0061
			public const int sliderView = 2131427425;

			// aapt resource value: 0x7F0B0062
			public const int Table = 2131427426;

			// aapt resource value: 0x7F0B0063
			public const int TableListItem = 2131427427;

			// aapt resource value: 0x7F0B0064
			public const int TargetDirectionLayout = 2131427428;

			// aapt resource value: 0x7F0B0065
			public const int TargetHelpLayout = 2131427429;

			// aapt resource value: 0x7F0B0066
			public const int TargetSpeedLayout = 2131427430;

			// aapt resource value: 0x7F0B0067
			public const int VideoAdapter_Layout = 2131427431;

			// aapt resource value: 0x7F0B0068
			public const int view_pager_input = 2131427432;

			// aapt resource value: 0x7F0B0069
			public const int ViewPhotos = 2131427433;

			// aapt resource value: 0x7F0B006A
			public const int ZeroAngleActivity = 2131427434;

			// aapt resource value: 0x7F0B006B
			public const int ChooseCalculatorActivity = 2131427435;

			// aapt resource value: 0x7F0B006C
			public const int CustomImpactLocationUnitsActivity = 2131427436;

			// aapt resource value: 0x7F0B006D
			public const int CustomLoadActivity = 2131427437;

			// aapt resource value: 0x7F0B006E
			public const int CustomUnitsActivity = 2131427438;

			// aapt resource value: 0x7F0B006F
			public const int CustomValueEntry = 2131427439;

			// aapt resource value: 0x7F0B0070
			public const int Favorites = 2131427440;

			// aapt resource value: 0x7F0B0071
			public const int SaveResultsActivity = 2131427441;

			// aapt resource value: 0x7F0B0072
			public const int UnitCell = 2131427442;

			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Layout()
			{

			}
		}

		public partial class Mipmap
		{

			// aapt resource value: 0x7F0D0000
			public const int full_dial_background = 2131558400;

			// aapt resource value: 0x7F0D0001
			public const int gun_degree_background = 2131558401;

			// aapt resource value: 0x7F0D0002
			public const int gun_degree_pointer = 2131558402;

			static Mipmap()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Mipmap()
			{

			}
		}

		public partial class Style
		{
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Style()
			{

			}
		}
	}
}
#pragma warning restore 1591
