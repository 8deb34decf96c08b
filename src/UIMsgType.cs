/// <summary>
/// Holds integer message identifiers that callers place in InterSource.Msgparam.msgType and post
/// through the "uiToui" message, as TaskController does with QUITTASKPANEL and CHANGEUIDEPTH. The
/// values are grouped into blocks by their high hex digits, with a show value often directly
/// followed by its quit value one higher. Each member is a const int, so its value is copied into
/// every compiled use site, and changing a value only takes effect once the referring code is
/// rebuilt.
/// </summary>
public class UIMsgType
{
	// 界面消息

	public const int SHORTCUTBAR     			= 1;
	/// <summary>
	/// HIDELIFTTOP and UNHIDELIFTTOP are the pair 2 and 3. These small decimal values sit below
	/// every hex block, and the lowest block starts at 0x100, which is 256.
	/// </summary>
	public const int HIDELIFTTOP         		= 2;
	public const int UNHIDELIFTTOP       		= 3;
	public const int CHANGELETFTOPBG 			= 4;
	public const int SETLEFTACTIVITYLIST 		= 5;
	
	/// <summary>
	/// The team values run from 0x100 to 0x105, decimal 256 to 261.
	/// </summary>
	public const int SHOWTEAMPANEL               = 0x100;
	public const int QUITTEAMPANEL               = 0x101;
	public const int INVITEJOINTEAM              = 0x102;
	public const int REQJOINTEAM                 = 0x103;
	public const int AGREEJOINTEAM               = 0x104;
	public const int REFUSEJOININ                = 0x105;
	
	public const int SHOWFRIENDSPANEL      				= 0x200;
	public const int QUITFRIENDSPANEL       			= 0x201;
	public const int ADDFRIEND				 			= 0x202;
	
	
	public const int SHOWROLEPANEL               = 0x300;
	public const int QUITROLEPANEL               = 0x301;
	/// <summary>
	/// The icon-load values in this block come directly after the show and quit pair at 0x302 and
	/// 0x303. The same layout repeats at 0x402, 0x502 and 0xe02.
	/// </summary>
	public const int ROLEPANEL_ICONLOAD       	 = 0x302;
	public const int MEDALPANEL_ICONLOAD      	 = 0x303;
	
	public const int SHOWEQUIPPANEL              = 0x400;
	public const int QUITEQUIPPANEL              = 0x401;
	public const int EQUIPPANEL_ICONLOAD         = 0x402;
	/// <summary>
	/// EQUIPPANEL is 0x403, a separate value from SHOWEQUIPPANEL at 0x400.
	/// </summary>
	public const int EQUIPPANEL					 = 0x403;
	public const int SELLREP					 = 0x404;
	public const int CHATSHOWEQUIP				 = 0x405;
	public const int GEM_ICONLOAD				 = 0x406;	// NGUI图片显示
	public const int CHATTINGEQUIP				 = 0x407;
	public const int SHOWCHANGITEM               = 0x408;
	public const int ACTIVATESKILL               = 0x409;
	
	/// <summary>
	/// 0x410 follows 0x409 because the literals are hex: 0x409 is 1033 and 0x410 is 1040, which
	/// leaves the six values 0x40a to 0x40f unassigned.
	/// </summary>
	public const int MALLITEM					 = 0x410;

	/// <summary>
	/// The values 0x415 to 0x423 are declared before 0x412 to 0x414, so source order is not numeric
	/// order here. Check the whole range before picking a free value near 0x410.
	/// </summary>
	public const int BONUS_ICONLOAD				 = 0x415;
	public const int SEVENDAY_ICONLOAD			 = 0x416;
	public const int LEVELGIFT_ICONLOAD			 = 0x417;
	public const int SHOUCHONG_ICONLOAD			 = 0x418;
	public const int CHAOZHI_ICONLOAD			 = 0x419;
		//充值logo。
	public const int CHONGZHI_ICONLOAD			 = 0x420;
	/// <summary>
	/// In the source 0x420 follows 0x419, but in hex that skips 0x41a to 0x41f, since 0x419 is 1049
	/// and 0x420 is 1056.
	/// </summary>
	public const int SIGNIN_ICONLOAD			 = 0x421;
	public const int JYGIFT_ICONLOAD			 = 0x422;
	public const int SIHUO_ICONLOAD			     = 0x423;
	
	
	public const int AllGEM_ICON				 = 0x412;
	public const int SINGLEGEM_ICON				 = 0x413;
	public const int INLAYGEM_ICON				 = 0x414;
	
	public const int SHOWSKILLPANEL              = 0x500;
	public const int QUITSKILLPANEL              = 0x501;
	public const int SKILLPANEL_ICONLOAD         = 0x502;
	public const int SKILLPANEL					 = 0x503;
	
	public const int SHOWGUILDPANEL				 = 0x600;
	public const int QUITGUILDPANEL				 = 0x601;
	
	public const int SHOWFURNACEPANEL			 = 0x700;
	public const int QUITFURNACEPANEL			 = 0x701;
	
	public const int SHOWRANKINGPANEL			 = 0x800;
	public const int QUITRANKINGPANEL			 = 0x801;
	
	public const int SHOWSUCCESSPANEL			 = 0x900;
	public const int QUITSUCCESSPANEL			 = 0x901;
	
	/// <summary>
	/// HIDEJOYSTICK at 0xa02 sits between the set-panel pair and the UI-set pair, so the show
	/// values after it fall on odd numbers: 0xa03, 0xa05 and 0xa07.
	/// </summary>
	public const int SHOWSETPANEL				 = 0xa00;
	public const int QUITSETPANEL				 = 0xa01;
	public const int HIDEJOYSTICK				 = 0xa02;
	
	public const int SHOWUISETPANEL				 = 0xa03;
	public const int QUITUISETPANEL				 = 0xa04;
	public const int SHOWEFFECTSETTINGPANEL		 = 0xa05;
	public const int QUITEFFECTSETTINGPANEL		 = 0xa06;
	public const int SHOWMUSICSETTINGPANEL		 = 0xa07;
	public const int QUITMUSICSETTINGPANEL		 = 0xa08;
	
	public const int SHOWMALLPANEL				 = 0xb00;
	public const int QUITMALLPANEL				 = 0xb01;
	public const int NPCSHOP_ICONLOAD            = 0xb02;
	
	public const int SHOWCHATPANEL				 = 0xc00;
	public const int QUITCHATPANEL				 = 0xc01;
	public const int SHOWALERT					 = 0xc02;
	public const int SHOWITEMCHATPANEL           = 0xc03;
	public const int SHOWPERSONALCHATPANEL		 = 0xc04;
	
	/// <summary>
	/// The 0xd00 block runs from 0xd00 to 0xd05 and has no show and quit pair.
	/// </summary>
	public const int LEFTJOYSTICK				 = 0xd00;
	public const int RIGHTJOYSTICK               = 0xd01;
	public const int RIGHTROTARY_ICONLOAD		 = 0xd02;
	public const int RIGHTROTARY_ADDEFFECT		 = 0xd03;
	public const int RIGHTROTARY_SKILLCD		 = 0xd04;
	public const int RIGHTROTARY_ADD			 = 0xd05;
	
	public const int SHOWSPIRITPANEL			 = 0xe00;
	public const int QUITSPIRITPANEL			 = 0xe01;
	public const int SPIRITPANEL_ICONLOAD		 = 0xe02;
	public const int SPIRITTIPREFRESH		     = 0xe03;
	
	/// <summary>
	/// 0xf05 is 3845, the highest value below the four-digit blocks that begin at 0x1001, which is
	/// 4097.
	/// </summary>
	public const int OPEN_OTHER_PANEL			 = 0xf00;
	public const int PLAYER_TRANSACTION			 = 0xf01;
	public const int PLAYER_PROPERTY			 = 0xf02;
	public const int OPEN_OTHER_EQUIP			 = 0xf03;
	public const int QUIT_OTHER_EQUIP			 = 0xf04;
	public const int QUITTRADEPANEL				 = 0xf05;
	
	/// <summary>
	/// From here the values use four hex digits. The pairs below skip 0x1004 and 0x1005, and also
	/// 0x100a to 0x100f, because 0x1010 follows 0x1009 in hex.
	/// </summary>
	public const int WINDOW_CLOSETOAST			 = 0x1001;
	
	public const int SHOWDZXYPANEL				 = 0x1002;
	public const int QUITDZXYPANEL				 = 0x1003;
    
	public const int SHOWTJFRPANEL				 = 0x1006;
	public const int QUITTJFRPANEL				 = 0x1007;
	
	public const int SHOWHJWQPANEL				 = 0x1008;
	public const int QUITHJWQPANEL				 = 0x1009;
	
	public const int SHOWQWFWPANEL				 = 0x1010;
	public const int QUITQWFWPANEL				 = 0x1011;
	
	public const int SHOWZJJNPANEL				 = 0x1012;
	public const int QUITZJJNPANEL				 = 0x1013;
	
	public const int SHOWSCLBPANEL				 = 0x1014;
	public const int QUITSCLBPANEL				 = 0x1015;
	
	public const int SHOWZZHYPANEL				 = 0x1016;
	public const int QUITZZHYPANEL				 = 0x1017;
	
	public const int SHOWZGBQPANEL				 = 0x1018;
	public const int QUITZGBQPANEL				 = 0x1019;
	
	public const int SHOWRCHDPANEL				 = 0x1020;
	public const int QUITRCHDPANEL				 = 0x1021;	
	
	public const int SHOWSPRITETOWERPANEL		 = 0x1022;
	public const int QUITSPRITETOWERPANEL		 = 0x1023;
	
	public const int SHOWNPCMAPPANEL			 = 0x1024;
	public const int QUITNPCMAPPANEL			 = 0x1025;
	
	public const int SHOWHOOKPANEL				 = 0x1026;
	public const int QUITHOOKPANEL				 = 0x1027;
	
	public const int SHOWGIFTPANEL				 = 0x1028;
	public const int QUITGIFTPANEL				 = 0x1029;
	
	/// <summary>
	/// 0x1034 follows 0x1029, which leaves 0x102a to 0x1033 unassigned.
	/// </summary>
	public const int OPENACTIVITYBAR			 = 0x1034;
	public const int CLOSEACTIVITYBAR			 = 0x1035;
	public const int ACTIVITY_ICONLOAD		 	 = 0x1036;
	
	public const int WINDOW_CLOSENPCSHOP		 = 0x1037;
	
	public const int BLACKMAP		 				= 0x1038; //小地图黑屏
	public const int OPENLITTLEMAP		 			= 0x1039; // 开启小地图
	public const int CLOSELITTLEMAP		 			= 0x1040; // 关闭小地图
	
	public const int OPENBONUS		 				= 0x1041;
	public const int CLOSEBONUS		 				= 0x1042;
	
	public const int OPENBONUSDEPOT					= 0x1043;
	public const int CLOSEBONUSDEPOT				= 0x1044;
	public const int OPENACTIVITYPANEL              = 0x1045;
    public const int QUITACTIVITYPANEL              = 0x1046;
	public const int SHOWTESEWANFAPANEL             = 0x1047;
	public const int QUITTESEWANFAPANEL             = 0x1048;	
	
    /// <summary>
    /// The depot block starts at 0x1100, which is 4352. DEPOTPANEL sits at the base, with its show
    /// and quit pair at 0x1101 and 0x1102.
    /// </summary>
    public const int DEPOTPANEL              		= 0x1100;
    public const int SHOWSDEPOTPANEL                = 0x1101;
    public const int QUITSDEPOTPANEL                = 0x1102;
	public const int DEPOTPANEL_ICONLOAD            = 0x1103;
	/// <summary>
	/// 0x120 is 288 in decimal, so numerically it falls between the team block's 0x105 and the
	/// friends block's 0x200, even though it is declared among the 0x1100 values.
	/// </summary>
	public const int INTENSIFY_ICONLOAD            = 0x120;
	
	public const int FBCOUNTSTOP					= 0x1200;
	public const int PKCOUNTSTART					= 0x1201;
	public const int PKCOUNTSTOP					= 0x1202;
	
	/// <summary>
	/// In this block each ADD value is paired with a CLOSE value one above it, from 0x1300 to
	/// 0x1311, and 0x1309 is followed by 0x1310 in hex.
	/// </summary>
	public const int ADDACTIVATETIPS				= 0x1300;
	public const int CLOSEACTIVATETIPS				= 0x1301;
	
	public const int ADDACTIVITYTIPS				= 0x1302;
	public const int CLOSEACTIVITYTIPS				= 0x1303;
	
	public const int ADDCHANGITEMTIPS				= 0x1304;
	public const int CLOSECHANGITEMTIPS				= 0x1305;
	
	public const int ADDEQUIPTIPS					= 0x1306;
	public const int CLOSEEQUIPTIPS					= 0x1307;
	
	public const int ADDTASKTIPS					= 0x1308;
	public const int CLOSETASKTIPS					= 0x1309;
	
	public const int ADDVIPALERTTIPS				= 0x1310;
	public const int CLOSEVIPALERTTIPS				= 0x1311;

	/// <summary>
	/// CLOSEREBORNSUCCESSTIPS at 0x1312 has no ADD value paired with it.
	/// </summary>
	public const int CLOSEREBORNSUCCESSTIPS			= 0x1312;

	/// <summary>
	/// The 0x1400 block runs to 0x1417, and 0x1409 is followed by 0x1410 in hex.
	/// </summary>
	public const int	LOGINPANEL				  		= 0x1400;
	public const int 	QUITLOGINPANEL				 	= 0x1401;
	
	public const int	SELECTCHARACTERPANEL		  	= 0x1402;
	public const int 	QUITSELECTCHARACTERPANEL		= 0x1403;

	public const int	CREATECHARACTERPANEL			= 0x1404;
	public const int 	QUITCREATECHARACTERPANEL		= 0x1405;
	
	public const int 	NOTICEPANEL						= 0x1406;
	public const int 	QUITNOTICEPANEL					= 0x1407;

	public const int 	REGISTERPANEL					 = 0x1408;
	public const int 	QUITREGISTERPANEL				 = 0x1409;

	public const int 	SELECTSERVERPANEL				 = 0x1410;
	public const int 	QUITSELECTSERVERPANEL			 = 0x1411;
	
	public const int 	LOADINGPANEL					 = 0x1412;
	public const int 	QUITLOADINGPANEL				 = 0x1413;
	public const int 	OPENMAPLOADING			    	= 0x1414; // 显示地图loading条
	public const int 	QUITMAPLOADING			    		= 0x1415; // 关闭地图loading条
	
	public const int 	BGPANEL						     = 0x1416;
	public const int 	QUITBGPANEL					 	= 0x1417;

	public const int 	BACKLOGIN						= 0x1600;
	public const int 	BACKSELECTCHAR					= 0x1601;
	public const int 	ChANGEMAP						= 0x1602; // 更改当前mapKey

	public const int 	GETUSEID						= 0x1603;		// 传到游戏里
	
	public const int	OPENVIPPANEL					= 0x1700;
	public const int 	CLOSEVIPPANEL					= 0x1701;
	
	public const int 	OPENCHONGZHIPANEL				= 0x1702;
	public const int 	CLOSECHONGZHIPANEL				= 0x1703;
	
	/// <summary>
	/// The task panel values occupy 0x1900 to 0x1906. QUITTASKPANEL is 0x1901, decimal 6401, and
	/// TaskController posts it when it closes, follows a link or goes to a task.
	/// </summary>
	public const int 	SHOWTASKPANEL                   = 0x1900;
	public const int 	QUITTASKPANEL                   = 0x1901;
	public const int	UPDATETASKDATA                  = 0x1902;
	public const int 	UPDATETASKUI                   	= 0x1903;
	public const int	SHOWDIALOGPANEL                  = 0x1904;
	public const int 	QUITDIALOGPANEL                 = 0x1905;
	public const int 	UPDATEDIALOGUI          		= 0x1906;
	
	public const int	NGUIIMG_ICONLOAD				= 0x1907;		// NGUI图片显示
	public const int	LIVENESS_ICONLOAD				= 0x1908;		// 复活界面大图显示
	public const int	REWARD_ICONLOAD					= 0x1909;		// 抢红包图标。
	
	/// <summary>
	/// CHANGEUIDEPTH carries the panel's GameObject in Msgparam.param.
	/// </summary>
	public const int 	CHANGEUIDEPTH					= 0x3000;
	
	/// <summary>
	/// SHOWRELIVEPANEL at 0x1a00, which is 6656, is declared after CHANGEUIDEPTH at 0x3000, which
	/// is 12288.
	/// </summary>
	public const int	SHOWRELIVEPANEL					= 0x1a00;
	public const int	QUITRELIVEPANEL					= 0x1a01;
	
	/// <summary>
	/// In C# the 0X prefix is the same hex literal as 0x, so 0X2000 equals 0x2000, which is 8192.
	/// </summary>
	public const int	SHOWNONETWORKTIPS					= 0X2000;
	public const int	QUITNONETWORKTIPS					= 0X2001;	
	public const int	SHOWCONNECTAGAINTIPS			 	= 0X2002;
	public const int	QUITCONNECTAGAINTIPS			 	= 0X2003;
	public const int	CONNECTAGAINTIPS			 	= 0X2004;
	
	/// <summary>
	/// The wing block starts at 0x2101 rather than at 0x2100.
	/// </summary>
	public const int	SHOWWINGPANEL                  = 0x2101;
	public const int	QUITWINGPANEL                  = 0x2102;
	public const int	WINGPANEL_ICONLOAD				= 0x2103;		// NGUI图片显示	
	public const int 	WINGPANEL						= 0x2104;	
	/// <summary>
	/// RECHARGEVCOIN at 0x3001 is one above CHANGEUIDEPTH, although the two are declared far apart.
	/// </summary>
	public const int 	RECHARGEVCOIN					= 0x3001;

	public const int	SHOWNEWPLAYERTIPS                   = 0x3100;
	public const int	QUITNEWPLAYERTIPS                   = 0x3101;
    // 增加神超碎片活动
    public const int    SHOWRCHDTIPS                        = 0x3102;
    public const int    QUITRCHDTIPS                        = 0x3103;


	//聚宝面板
	public const int	SHOWRICHANGHDUI                   = 0x3200;
	public const int	QUITRICHANGHDUI                   = 0x3201;	
	public const int	SHOWOTHERHDUI                   = 0x3202;
	public const int	QUITOTHERHDUI                   = 0x3203;
	// 神匠坊
	
	public const int	SHOWSMELTERTIPS                   = 0x3300;
	public const int	QUITSMELTERTIPS                   = 0x3301;
	public const int	SHOWGETSPIRITTIPS                   = 0x3302;
	public const int	QUITGETSPIRITTIPS                   = 0x3303;
	public const int	SHOWSPIRITTIPS                   = 0x3304;
	public const int	QUITSPIRITTIPS                   = 0x3305;
	
	public const int	CANERASHAKE				= 0x3400; // 震地图
	
	// 开服礼包
	public const int 	SHOWLIVENESSPANEL  = 0x3500;
	public const int 	QUITLIVENESSPANEL  = 0x3501;
	
	/// <summary>
	/// 0x3506 and 0x3507 are unassigned, and in hex 0x3519 (13593) is followed by 0x3520 (13600).
	/// </summary>
	public const int 	SHOW7DAYPANEL               = 0x3502;
	public const int 	QUIT7DAYPANEL               = 0x3503;
	
	public const int 	SHOWEVERYDAYPANEL          = 0x3504;
	public const int 	QUITEVERYDAYPANEL         = 0x3505;
	
	public const int 	SHOWFULIPANEL               = 0x3508;
	public const int 	QUITFULIPANEL              = 0x3509;
	
	public const int 	SHOWSHENQIPANEL          = 0x3510;
	public const int 	QUITSHENQIPANEL         = 0x3511;
    /// <summary>
    /// EVERYDAY_ICONLOAD at 0x3512 sits between QUITSHENQIPANEL at 0x3511 and SHOWSHOUCHONGPANEL at
    /// 0x3513.
    /// </summary>
    public const int    EVERYDAY_ICONLOAD       = 0x3512;
    
    public const int    SHOWSHOUCHONGPANEL       = 0x3513;
	public const int    QUITSHOUCHONGPANEL      = 0x3514;
    
    public const int    SHOWCHAOZHIPANEL        = 0x3515;
	public const int    QUITCHAOZHIPANEL       = 0x3516;
    
    public const int    SHOWSVIPPANEL        = 0x3517;
	public const int    QUITSVIPPANEL       = 0x3518;
	public const int    SHOWJIJINPANEL        = 0x3519;
	public const int    QUITJIJINPANEL       = 0x3520;
	
	public const int    SHOWJYPANEL        = 0x3521;
	public const int    QUITJYPANEL       = 0x3522;
	
	public const int    SHOWSIHUOPANEL        = 0x3523;
	public const int    QUITSIHUOPANEL       = 0x3524;
	
	public const int    SHOWTRANSFERPANEL        		= 0x3600;
	public const int    QUITTRANSFERPANEL       		= 0x3601;
	
	public const int	ITEMTIPPANEL_ICONLOAD       = 0x3700;
	
	/// <summary>
	/// SHOWFCM and QUITFCM share the 0x3700 block with the icon-load value at its base.
	/// </summary>
	public const int	SHOWFCM						= 0x3701;
	public const int	QUITFCM						= 0x3702;

	public const int    SHOWKAIFU        			= 0x3800;
	public const int    QUITKAIFU       			= 0x3801;
	
	public const int	SHOWEMAILPANEL				= 0x3900;
	public const int	QUITEMAILPANEL				= 0x3901;
	
	
	// 限时抢购活动
	public const int    SHOWRECHARGEACTIVITY        = 0x3a00; // 打开面板
	public const int    QUITRECHARGEACTIVITY        = 0x3a01; // 关闭面板
	public const int    RECHARGEACTIVITY_ICONLOAD   = 0x3a02; // 大图加载完成
	/// <summary>
	/// SHOWOFFLINE and QUITOFFLINE make up the 0x3b00 block by themselves.
	/// </summary>
	public const int    SHOWOFFLINE					= 0x3b00;
	public const int    QUITOFFLINE        			= 0x3b01;
	
	// 坐骑系统3c00-3cff加载logo
	public const int	SHOWMOUNT						= 0x3c00;
	public const int	QUITMOUNT						= 0x3c01;
	public const int 	MOUNTPANEL_ICONLOAD				= 0x3c02;		// NGUI
	
	
	public const int    SHOWSEVENDAYCZ        			= 0x3d00; // 七天充值
	public const int    QUITSEVENDAYCZ       			= 0x3d01;
	
	/// <summary>
	/// 0x3e00, which is 15872, is the highest value declared here.
	/// </summary>
	public const int 	ZHUANSHENG_ICONLOAD				= 0x3e00;
	
}
