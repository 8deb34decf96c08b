/*
 * Drives a character-creation panel. It keeps a chosen job code and sex code, fills the name label
 * with a random surname plus a forename from the list matching the sex, and restyles the job and
 * sex sprites whenever a choice changes. Each Select method updates mJob or mSex and then calls
 * ChangeCharacterImage, which picks the portrait sprites from mJob. GotoCreateCharacter sends the
 * name, job and sex to Global.mInterClient. SuccessCreate switches panels, starts the game and
 * saves the choices; FailCreate shows a tip that QuitNameExist hides.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CreateCharacter : MonoBehaviour 
{
	/// <summary>
	/// Job codes 100 to 102 are stored in mJob, sent to CreateCharacter and saved to PlayerPrefs;
	/// ChangeCharacterImage switches on them.
	/// </summary>
	private const int JOB_ZHANSHI = 100;
	private const int JOB_FASHI = 101;
	private const int JOB_DAOSHI = 102;
	private const int SEX_NAN = 200;
	private const int SEX_NV = 201;
	/// <summary>
	/// Message ids put into InterSource.Msgparam.msgType and sent to Global.mUIReceive through
	/// "uiToui".
	/// </summary>
	private const int MSG_SHOW_SELECTROLE_UI = UIMsgType.SELECTCHARACTERPANEL;
	private const int MSG_HIDE_CREATEROLE_UI = UIMsgType.QUITCREATECHARACTERPANEL;
	/// <summary>
	/// Values written to DisplayMap.mConnectState: the first when a create request is sent, the
	/// second after success.
	/// </summary>
	private const int CONNECT_STATE_CREATEING = 4;
	private const int CONNECT_STATE_SUCCESSCREATE = 5;
	/// <summary>
	/// Error codes matched in FailCreate. They share values 101 and 102 with the job codes, but the
	/// two sets are never compared with each other.
	/// </summary>
	private const int ERROR_NAME_INVALID = 101;
	private const int ERROR_DATABASE = 102;
	private const int ERROR_SAME_NAME = 103;
	private const int ERROR_UNSCRIPT = 104;

	public GameObject mTarget;
	public UILabel mCreateNameLabel;
	public UISprite mAbstract;
	/// <summary>
	/// Forename pool used when mSex is SEX_NV. Repeated entries make those names proportionally
	/// more likely to be drawn.
	/// </summary>
	private List<string> mForenameList_Woman = new List<string>
	{
		"雅静",
		"梦洁",
		"梦璐",
		"惠茜",
		"漫妮",
		"语嫣",
		"桑榆",
		"倩雪",
		"香怡",
		"灵芸",
		"玉珍",
		"茹雪",
		"美琳",
		"欢馨",
		"优璇",
		"雨嘉",
		"娅楠",
		"明美",
		"可馨",
		"惠茜",
		"漫妮",
		"香茹",
		"月婵",
		"嫦曦",
		"静香",
		"梦洁",
		"凌薇",
		"美莲",
		"雅静",
		"雪依",
		"依娜",
		"雅芙",
		"雨婷",
		"怡香",
		"珺瑶",
		"婉婷",
		"雅琳",
		"静琪",
		"彦妮",
		"馨蕊",
		"静宸",
		"雪慧",
		"淑颖",
		"乐姗",
		"玥怡",
		"芸熙",
		"钰彤",
		"璟雯",
		"天瑜",
		"婧琪",
		"梦瑶",
		"诗琪",
		"美萱",
		"雪雁",
		"笑怡",
		"优璇",
		"雨嘉",
		"芸萱",
		"馨彤",
		"语嫣",
		"凌菲",
		"羽馨",
		"靖瑶",
		"瑾萱",
		"漫妮",
		"灵芸",
		"欣妍",
		"韵寒",
		"莉姿",
		"梦琪",
		"问兰",
		"尔岚",
		"初夏",
		"沛菡",
		"傲珊",
		"曼文",
		"乐菱",
		"惜文",
		"香寒",
		"新柔",
		"语蓉",
		"夜蓉",
		"涵柏",
		"醉蓝",
		"春儿",
		"语琴",
		"从彤",
		"傲晴",
		"语兰",
		"又菱",
		"碧彤",
		"元霜",
		"怜梦",
		"紫寒",
		"妙彤",
		"曼易",
		"紫翠",
		"雨寒",
		"易烟",
		"如萱",
		"若南",
		"寻真",
		"晓亦",
		"慕灵",
		"寻雁",
		"雪柳",
		"孤岚",
		"笑霜",
		"海云",
		"凝天",
		"沛珊",
		"寒云",
		"冰旋",
		"宛儿",
		"绿真",
		"盼儿",
		"晓霜",
		"碧凡",
		"夏菡",
		"曼香",
		"若烟",
		"半梦",
		"雅绿",
		"冰蓝",
		"灵槐",
		"平安",
		"书翠",
		"翠风",
		"香巧",
		"代云",
		"梦曼",
		"幼翠",
		"友巧",
		"听寒",
		"梦柏",
		"醉易",
		"访旋",
		"亦玉",
		"凌萱",
		"怀亦",
		"笑蓝",
		"春翠",
		"靖柏",
		"夜蕾",
		"冰夏",
		"梦松",
		"书雪",
		"乐枫",
		"念薇",
		"寻春",
		"忆香",
		"静曼",
		"凡旋",
		"以亦",
		"念露",
		"芷蕾",
		"千兰",
		"雁玉",
		"冷卉",
		"紫山",
		"千琴",
		"恨天",
		"傲芙",
		"盼山",
		"怀蝶",
		"冰兰",
		"翠萱",
		"问旋",
		"从南",
		"白易",
		"问筠",
		"如霜",
		"半芹",
		"丹珍",
		"冰彤",
		"亦寒",
		"寒雁",
		"怜云",
		"寻文",
		"乐丹",
		"翠柔",
		"谷山",
		"之瑶",
		"冰露",
		"尔珍",
		"谷雪",
		"乐萱",
		"涵菡",
		"海莲",
		"傲蕾",
		"青槐",
		"冬儿",
		"易梦",
		"惜雪",
		"宛海",
		"之柔",
		"夏青",
		"亦瑶",
		"妙菡",
		"春竹",
		"痴梦",
		"紫蓝",
		"访蕊",
		"芷蕊",
		"凡蕾",
		"凡柔",
		"安蕾",
		"天荷",
		"含玉",
		"书兰",
		"雅琴",
		"书瑶",
		"春雁",
		"夏槐",
		"念芹",
		"怀萍",
		"代曼",
		"幻珊",
		"谷丝",
		"秋翠",
		"白晴",
		"海露",
		"代荷",
		"含玉",
		"书蕾",
		"听白",
		"访琴",
		"灵雁",
		"秋春",
		"雪青",
		"乐瑶",
		"含烟",
		"涵双",
		"平蝶",
		"雅蕊",
		"傲之",
		"灵薇",
		"绿春",
		"含蕾",
		"从梦",
		"从蓉",
		"初丹",
		"听兰",
		"听蓉",
		"语芙",
		"夏彤",
		"凌瑶",
		"忆翠",
		"幻灵",
		"怜菡",
		"紫南",
		"依珊",
		"妙竹",
		"访烟",
		"怜蕾",
		"映寒",
		"友绿",
		"冰萍",
		"惜霜",
		"凌香",
		"芷蕾",
		"雁卉",
		"迎梦",
		"元柏",
		"代萱",
		"紫真",
		"千青",
		"凌寒",
		"紫安",
		"寒安",
		"怀蕊",
		"秋荷",
		"涵雁",
		"以山",
		"凡梅",
		"盼曼",
		"翠彤",
		"谷冬",
		"新巧",
		"冷安",
		"千萍",
		"冰烟",
		"雅阳",
		"友绿",
		"南松",
		"诗云",
		"飞风",
		"寄灵",
		"书芹",
		"幼蓉",
		"以蓝",
		"笑寒",
		"忆寒",
		"秋烟",
		"芷巧",
		"水香",
		"映之",
		"醉波",
		"幻莲",
		"夜山",
		"芷卉",
		"向彤",
		"小玉",
		"幼南",
		"凡梦",
		"尔曼",
		"念波",
		"迎松",
		"青寒",
		"笑天",
		"涵蕾",
		"碧菡",
		"映秋",
		"盼烟",
		"寒香",
		"小凡",
		"代亦",
		"梦露",
		"映波",
		"友蕊",
		"寄凡",
		"怜蕾",
		"雁枫",
		"水绿",
		"曼荷",
		"笑珊",
		"寒珊",
		"谷南",
		"慕儿",
		"夏岚",
		"友儿",
		"小萱",
		"紫青",
		"妙菱",
		"冬寒",
		"曼柔",
		"语蝶",
		"青筠",
		"夜安",
		"觅海",
		"问安",
		"晓槐",
		"雅山",
		"访云",
		"翠容",
		"晓绿",
		"以菱",
		"冬云",
		"含玉",
		"访枫",
		"含卉",
		"夜白",
		"灵竹",
		"醉薇",
		"元珊",
		"幻波",
		"盼夏",
		"元瑶",
		"迎曼",
		"水云",
		"访琴",
		"妙海",
		"紫霜",
		"平夏",
		"凌旋",
		"孤丝",
		"怜寒",
		"向萍",
		"凡松",
		"青丝",
		"翠安",
		"凌雪",
		"绮菱",
		"代云",
		"寻南",
		"春文",
		"香薇",
		"冬灵",
		"凌珍",
		"紫槐",
		"雪旋",
		"盼海",
		"映梦",
		"安雁",
		"映容",
		"凝阳",
		"盼香",
		"雪萍",
		"半雪",
		"谷雪",
		"白薇",
		"梦菡",
		"如波",
		"又晴",
		"香菱",
		"冰淇",
		"琉璃",
		"玉晓",
		"艺雅",
		"云曦",
		"洛清",
		"菱悦",
		"颜玉",
		"凌雪",
		"秦紫",
		"蓝晴",
		"雨茉",
		"浅夜",
		"紫沫",
		"诺希",
		"青澄",
		"朔月",
		"影沙",
		"冬亦",
		"落夏",
		"苏雅",
	};
	/// <summary>
	/// Surname pool shared by both sexes. Entries are one or more characters and are prefixed to
	/// the forename without a separator; duplicates weight the draw.
	/// </summary>
	private List<string> mSurnameList = new List<string>
	{
		"赵",
		"钱",
		"孙",
		"李",
		"周",
		"吴",
		"郑",
		"王",
		"冯",
		"陈",
		"褚",
		"卫",
		"蒋",
		"沈",
		"韩",
		"杨",
		"朱",
		"秦",
		"尤",
		"许",
		"何",
		"吕",
		"施",
		"张",
		"孔",
		"曹",
		"严",
		"华",
		"金",
		"魏",
		"陶",
		"姜",
		"戚",
		"谢",
		"邹",
		"喻",
		"柏",
		"水",
		"窦",
		"章",
		"云",
		"苏",
		"潘",
		"葛",
		"奚",
		"范",
		"彭",
		"郎",
		"鲁",
		"韦",
		"苗",
		"凤",
		"花",
		"方",
		"宁",
		"仇",
		"栾",
		"甘",
		"厉",
		"戎",
		"万俟",
		"司马",
		"上官",
		"欧阳",
		"夏侯",
		"诸葛",
		"闻人",
		"东方",
		"赫连",
		"皇甫",
		"尉迟",
		"公羊",
		"澹台",
		"公冶",
		"宗政",
		"濮阳",
		"淳于",
		"单于",
		"太叔",
		"申屠",
		"公孙",
		"仲孙",
		"轩辕",
		"令狐",
		"钟离",
		"宇文",
		"长孙",
		"慕容",
		"呼延",
		"归海",
		"端木",
		"左丘",
		"宗政",
		"司城",
		"司空",
		"司寇",
		"司鸿",
		"司马",
		"司徒",
		"司士",
		"落难",
		"寂寞",
		"流浪",
		"奔跑",
		"帅帅",
		"傲娇",
		"骄傲",
		"卖萌",
		"风流",
		"隐者",
		"神将",
		"天尊",
		"罗刹",
		"默默",
		"风云",
		"拽拽",
		"叨叨",
		"淡淡",
		"无聊",
		"酷酷",
		"可爱",
		"女王",
		"萝莉",
		"正太",
		"大叔",
		"御姐",
		"呱呱",
		"乖乖",
		"怪怪",
		"归来",
		"飘逸",
		"胭脂",
		"小小",
		"大大",
		"笑笑",
		"萧萧",
		"凹凸",
		"轩轩",
		"萱萱",
		"喵喵",
		"汪汪",
		"旺旺",
		"姗姗",
		"山山",
		"淡定",
		"风风",
		"疯疯",
		"圆圆",
		"方方",
		"冷冷",
		"等等",
		"晴天",
		"4ever",
		"Only",
		"Crazy",
		"嬉游",
		"默默",
		"晨晨",
		"凌霄",
		"凌霄",
		"凌霄",
		"子夜",
		"琉璃",
		"云裳",
		"皇",
		"第一",
		"第二",
		"第三",
		"归海",
		"星瞳",
		"老板",
		"绿茶",
		"苹果",
		"雪梨",
		"疯疯",
		"夜雨",
		"低调",
		"安静",
		"倾世",
		"倾城",
		"昆仑",
		"蓬莱",
		"玄都",
		"萌",
		"奇奇",
		"芊芊",
		"浅浅",
		"淡定",
		"君子",
		"北方",
		"小北",
		"神殇",
		"天师",
		"流落",
		"修罗",
		"柠檬",
		"猪头",
		"虔诚",
		"低语",
		"夏至",
		"轻狂",
		"勇敢",
		"年少",
		"蔡",
		"郁",
		"洪",
		"乌",
		"计",
		"温",
		"麦麦",
		"东东",
		"阳阳",
		"霸道",
		"亮亮",
		"明明",
		"温暖",
		"冷眼",
		"欢乐",
		"轩辕",
		"离别",
		"猪猪",
		"猴头",
		"呆子",
		"上仙",
		"大神",
		"菜鸟",
		"水货",
		"搞笑",
		"悲伤",
		"高手",
		"少年",
		"侠者",
		"富贵",
		"帅气",
		"沧桑",
		"忧伤",
		"文",
		"狂傲",
		"疯狂",
		"美女",
		"买醉",
		"坏坏",
		"微笑",
		"熙",
		"红尘",
		"霍",
		"宁静",
		"吵闹",
		"荭人",
		"裴",
		"栾",
		"穆",
		"尚",
		"耿",
		"彭",
		"燕",
		"瞿",
		"荣",
		"谭",
		"申",
		"北方",
		"山人",
		"常",
		"余",
		"纪",
		"唠叨",
		"轻萧",
		"尹",
		"贝",
		"乔",
		"西门",
		"文",
		"蒋",
		"武",
		"席",
		"盛",
		"祝",
		"景",
		"洪",
		"邢",
		"关",
		"甄",
		"辛",
		"章",
		"温",
		"祁",
		"齐",
		"岳",
		"欧",
		"卫",
		"东",
		"信",
		"冷",
		"车",
		"杭",
		"郦",
		"师",
		"帅",
		"荆",
		"乐正",
		"拓拔",
		"谷粱",
		"赫连",
	};
	/// <summary>
	/// Forename pool used when mSex is SEX_NAN, including at Start.
	/// </summary>
	private List<string> mForenameList_Man = new List<string>
	{
		"从寒",
		"慕青",
		"从安",
		"冰枫",
		"元风",
		"忆山",
		"以寒",
		"寒凡",
		"冷安",
		"采文",
		"乐之",
		"笑白",
		"之山",
		"如天",
		"沛文",
		"访风",
		"天亦",
		"乐松",
		"涵山",
		"恨寒",
		"问枫",
		"以柳",
		"辰逸",
		"浩宇",
		"瑾瑜",
		"皓轩",
		"擎苍",
		"擎宇",
		"致远",
		"烨磊",
		"晟睿",
		"文博",
		"天佑",
		"英杰",
		"致远",
		"俊驰",
		"雨泽",
		"烨磊",
		"伟奇",
		"文昊",
		"修洁",
		"黎昕",
		"旭尧",
		"圣杰",
		"俊楠",
		"鸿涛",
		"伟祺",
		"荣轩",
		"越泽",
		"浩宇",
		"瑾瑜",
		"皓轩",
		"志泽",
		"子轩",
		"睿渊",
		"弘文",
		"哲瀚",
		"雨泽",
		"楷瑞",
		"建辉",
		"晋鹏",
		"天磊",
		"绍辉",
		"浩南",
		"泽洋",
		"鑫磊",
		"鹏煊",
		"博文",
		"昊强",
		"越泽",
		"旭尧",
		"伟宸",
		"志泽",
		"博超",
		"君浩",
		"子骞",
		"鹏涛",
		"炎彬",
		"鹤轩",
		"伟泽",
		"越彬",
		"风华",
		"靖琪",
		"明辉",
		"伟诚",
		"明轩",
		"绍辉",
		"健柏",
		"英杰",
		"修杰",
		"弘文",
		"峻熙",
		"嘉懿",
		"煜城",
		"君轩",
		"烨伟",
		"苑博",
		"鹏涛",
		"炎彬",
		"鹤轩",
		"伟泽",
		"君昊",
		"熠彤",
		"鸿煊",
		"博涛",
		"苑杰",
		"黎昕",
		"烨霖",
		"烨华",
		"煜祺",
		"智宸",
		"正豪",
		"昊然",
		"明杰",
		"立诚",
		"立轩",
		"立辉",
		"峻熙",
		"嘉懿",
		"懿轩",
		"明杰",
		"荭人",
		"苑博",
		"鹏涛",
		"炎彬",
		"鹤轩",
		"伟泽",
		"君昊",
		"熠彤",
		"鸿煊",
		"博涛",
		"苑杰",
		"黎昕",
		"烨霖",
		"哲瀚",
		"雨泽",
		"楷瑞",
		"建辉",
		"雨泽",
		"烨磊",
		"国豪",
		"黎昕",
		"旭尧",
		"圣杰",
		"鑫鹏",
		"俊楠",
		"鸿涛",
		"伟祺",
		"荣轩",
		"浩宇",
		"晋鹏",
		"瑾瑜",
		"昊天",
		"思聪",
		"展鹏",
		"笑愚",
		"志强",
		"炫明",
		"雪松",
		"思源",
		"智渊",
		"思淼",
		"晓啸",
		"天宇",
		"浩然",
		"文轩",
		"鹭洋",
		"振家",
		"乐驹",
		"晓博",
		"文博",
		"昊焱",
		"立果",
		"金鑫",
		"锦程",
		"嘉熙",
		"鹏飞",
		"子默",
		"思远",
		"浩轩",
		"语堂",
		"聪健",
		"可乐",
		"雪碧",
		"迟景",
		"北至",
		"冷仓",
		"云烁",
		"青瞳",
		"妖夜",
		"依海",
		"不群",
		"彦锐",
		"枫落",
		"毅哲",
		"毅哲",
		"笑雨",
		"康昊",
		"思卿",
		"黎夜",
		"以陌",
		"子乔",
		"小贤",
		"神奇",
		"夜然",
		"清扬",
		"林畅",
		"白夜",
		"莫易",
		"凌澈",
		"凌洛",
		"清扬",
		"清一",
		"亦凌",
		"霄寒",
		"漠谦",
		"唐果",
		"临渊",
		"千赫",
		"律泽",
		"羽凉",
		"子诺",
		"少瞳",
		"雨恒",
		"凯伦",
		"子瑜",
		"寒杰",
		"莫宏",
		"远洛",
		"小洛",
		"小凡",
		"阳阳",
		"洋洋",
		"畅",
		"洛",
		"澈",
		"翎",
		"杰",
		"智",
		"寒",
		"综畅",
		"少商",
		"清",
		"嘉",
		"骄",
		"漠",
		"谦",
		"非墨",
		"天畅",
		"睿",
		"卿",
		"炎",
		"楚",
		"吟",
		"天寒",
		"洛翊",
		"黎夜",
		"彦锐",
		"朔",
		"羽凉",
		"白辰",
		"景天",
		"逸",
		"宇",
		"影",
		"伦",
		"泽",
		"瞳",
		"落",
		"瑞",
		"霖",
		"逸熙",
		"沐",
		"寒染",
		"墨皓",
		"皓",
		"晴",
		"宏",
		"冷军",
		"云烁",
		"艺轩",
		"轩",
		"倚哲",
		"少齐",
		"夜",
		"铭",
		"渊",
		"野",
		"安邦",
		"安翔",
		"彬郁",
		"简",
		"才哲",
		"承泽",
		"德海",
		"才艺",
		"博艺",
		"博远",
		"博远",
		"波鸿",
		"博明",
		"成济",
		"德曜",
		"德佑",
		"德庸",
		"高翰",
		"高轩",
		"光熙",
		"浩歌",
		"弘盛",
		"宏浚",
		"鸿博",
		"鸿哲",
		"华藏",
		"华皓",
		"华翰",
		"宏恺",
		"涵涵",
		"涵煦",
		"光启",
		"冠玉",
		"风华",
		"飞文",
		"嘉佑",
		"景同",
		"俊茂",
		"俊语",
		"俊喆",
		"景明",
		"建明",
		"嘉致",
		"康德",
		"凯乐",
		"立轩",
		"明喆",
		"浦泽",
		"鹏天",
		"鹏海",
	};
	/// <summary>
	/// Public, so an inspector value can replace this default before Start runs.
	/// </summary>
	public int mJob = JOB_ZHANSHI;
	public int mSex = SEX_NAN;
	public UISprite[] mSelectJob;
	public UISprite[] mSelectSex;
	/// <summary>
	/// Index 0 is shown for SEX_NAN and index 1 for SEX_NV; the sex selectors toggle them in pairs.
	/// </summary>
	public GameObject[] mHalos;
	public GameObject mFailCreateTips;
	public UILabel mTipsTextLab;
	public UIAtlas SelectAtlas;
	public UIAtlas CreateAtlas;
	public GameObject mNanPanel;
	public GameObject mNvPanel;
	/// <summary>
	/// Indices 0 and 1 are lit for SEX_NAN and 2 and 3 for SEX_NV; the unselected pair is dimmed.
	/// </summary>
	public List<UISprite> mWingSpList;

	/// <summary>
	/// Finds the Login object first, because GotoCreateCharacter and SuccessCreate send messages to
	/// mTarget.
	/// </summary>
	void Start () 
	{
		mTarget = GameObject.Find("Login");
		// UnityEngine.Random.Range with int arguments excludes the upper bound, so each index
		// lands in 0..Count-1. An empty list would give index 0 and make the lookup throw.
		int surnameIndex = UnityEngine.Random.Range(0, mSurnameList.Count);
		int nameIndex = UnityEngine.Random.Range(0, mForenameList_Man.Count);
		mCreateNameLabel.text = mSurnameList[surnameIndex] + mForenameList_Man[nameIndex];
		mSelectSex[0].MakePixelPerfect();
		mSelectSex[1].MakePixelPerfect();
		// With the default mSex of SEX_NAN, the guard in SelectSexNan makes this call change
		// nothing, so the name comes from the lines above and the halos and wing colours keep
		// their scene state. The call only acts if mSex started with another value.
		SelectSexNan();
		// Always runs fully, because the job selectors have no guard. This sets the job sprites
		// and the portrait for the default job.
		SelectJobZhanshi();
	}
	
	void Update () 
	{
	
	}

	/// <summary>
	/// Draws a new name for the current sex without changing any other state. Any mSex other than
	/// SEX_NAN uses the SEX_NV forename list.
	/// </summary>
	public void SetRandomName()
	{
		int surnameIndex = UnityEngine.Random.Range(0, mSurnameList.Count);
		int nameIndex = 0;
		string mcName = string.Empty;
		if (mSex == SEX_NAN)
		{
			nameIndex = UnityEngine.Random.Range(0, mForenameList_Man.Count);
			mcName = mSurnameList[surnameIndex] + mForenameList_Man[nameIndex];
		}
		else
		{
			nameIndex = UnityEngine.Random.Range(0, mForenameList_Woman.Count);
			mcName = mSurnameList[surnameIndex] + mForenameList_Woman[nameIndex];
		}
		
		mCreateNameLabel.text = mcName;
	}
	
	/// <summary>
	/// The guard makes a repeated click do nothing. This keeps the current name instead of
	/// re-rolling it, and does not restart the scale tweens.
	/// </summary>
	public void SelectSexNan()
	{
		if (mSex != SEX_NAN)
		{
			mSex = SEX_NAN;
			int surnameIndex = UnityEngine.Random.Range(0, mSurnameList.Count);
			int nameIndex = UnityEngine.Random.Range(0, mForenameList_Man.Count);
			mCreateNameLabel.text = mSurnameList[surnameIndex] + mForenameList_Man[nameIndex];
			// 255f/255 is full colour (1.0) for the chosen side; 49f/255 (about 0.19) darkens the
			// other side.
			mSelectSex[0].color = new Color(255f/255, 255f/255, 255f/255);
			mSelectSex[1].color = new Color(49f/255, 49f/255, 49f/255);
			mWingSpList[0].color = new Color(255f/255, 255f/255, 255f/255);
			mWingSpList[1].color = new Color(255f/255, 255f/255, 255f/255);
			mWingSpList[2].color = new Color(49f/255, 49f/255, 49f/255);
			mWingSpList[3].color = new Color(49f/255, 49f/255, 49f/255);
			
			// Over 0.5 s with linear easing, the unselected panel shrinks to 0.7 local scale while
			// the chosen one returns to 1. SelectSexNv runs the mirror image of this.
			iTween.ScaleTo(mNvPanel, iTween.Hash("scale", new Vector3(0.7f, 0.7f, 1f), "islocal", true, "time", 0.5f, "EaseType", iTween.EaseType.linear));
			iTween.ScaleTo(mNanPanel, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "islocal", true, "time", 0.5f, "EaseType", iTween.EaseType.linear));
			
			mSelectSex[0].MakePixelPerfect();
			mSelectSex[1].MakePixelPerfect();
			mHalos[0].SetActive(true);
			mHalos[1].SetActive(false);
			ChangeCharacterImage();
		}
	}

	/// <summary>
	/// Stops any scale tweens still running on the two panels when this component is destroyed.
	/// Unity's null check also catches panels that were already destroyed.
	/// </summary>
	void OnDestroy()
	{
		if (mNvPanel != null)
		{
			iTween.Stop(mNvPanel);
		}
		
		if (mNanPanel != null)
		{
			iTween.Stop(mNanPanel);
		}
	}

	/// <summary>
	/// Mirror of SelectSexNan: it guards against re-selection, draws a name from the SEX_NV list
	/// and swaps the colours, halos and panel scales.
	/// </summary>
	public void SelectSexNv()
	{
		if(mSex != SEX_NV)
		{
			mSex = SEX_NV;
			int surnameIndex = UnityEngine.Random.Range(0, mSurnameList.Count);
			int nameIndex = UnityEngine.Random.Range(0, mForenameList_Woman.Count);
			mCreateNameLabel.text = mSurnameList[surnameIndex] + mForenameList_Woman[nameIndex];
			mSelectSex[1].color = new Color(255f/255, 255f/255, 255f/255);
			mSelectSex[0].color = new Color(49f/255, 49f/255, 49f/255);
			mWingSpList[0].color = new Color(49f/255, 49f/255, 49f/255);
			mWingSpList[1].color = new Color(49f/255, 49f/255, 49f/255);
			mWingSpList[2].color = new Color(255f/255, 255f/255, 255f/255);
			mWingSpList[3].color = new Color(255f/255, 255f/255, 255f/255);
			
			iTween.ScaleTo(mNanPanel, iTween.Hash("scale", new Vector3(0.7f, 0.7f, 1f), "islocal", true, "time", 0.5f, "EaseType", iTween.EaseType.linear));
			iTween.ScaleTo(mNvPanel, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "islocal", true, "time", 0.5f, "EaseType", iTween.EaseType.linear));
			
			mSelectSex[0].MakePixelPerfect();
			mSelectSex[1].MakePixelPerfect();
			mHalos[0].SetActive(false);
			mHalos[1].SetActive(true);
			ChangeCharacterImage();
		}
	}

	/// <summary>
	/// A "_1" suffix on a job sprite name marks it as unselected. This method strips it from the
	/// chosen sprite, appends it to the others, and derives the description sprite. For example,
	/// "abc_1" becomes "abc", and mAbstract becomes "abczi".
	/// </summary>
	public void SelectJobZhanshi()
	{
		mJob = JOB_ZHANSHI;
		// Replace removes every "_1" in the name, not only a trailing one, so sprite names must
		// not contain "_1" elsewhere.
		mSelectJob[0].spriteName = mSelectJob[0].spriteName.Replace("_1", string.Empty);
		mAbstract.spriteName = mSelectJob[0].spriteName + "zi";
		// The Contains check stops repeated selections from stacking suffixes into "_1_1".
		if (!mSelectJob[1].spriteName.Contains("_1")) 
		{
			mSelectJob[1].spriteName = mSelectJob[1].spriteName + "_1";
		}
		if (!mSelectJob[2].spriteName.Contains("_1")) 
		{
			mSelectJob[2].spriteName = mSelectJob[2].spriteName + "_1";
		}
		
		// Refreshes the portraits after mJob changes. The sex selection is not touched.
		ChangeCharacterImage();
	}

	/// <summary>
	/// Same pattern as SelectJobZhanshi, with index 1 as the chosen sprite.
	/// </summary>
	public void SelectJobFashi()
	{
		mJob = JOB_FASHI;
		mSelectJob[1].spriteName = mSelectJob[1].spriteName.Replace("_1", string.Empty);
		mAbstract.spriteName = mSelectJob[1].spriteName + "zi";
		if (!mSelectJob[0].spriteName.Contains("_1")) 
		{
			mSelectJob[0].spriteName = mSelectJob[0].spriteName + "_1";
		}
		if (!mSelectJob[2].spriteName.Contains("_1")) 
		{
			mSelectJob[2].spriteName = mSelectJob[2].spriteName + "_1";
		}
		
		ChangeCharacterImage();
	}

	/// <summary>
	/// Same pattern as SelectJobZhanshi, with index 2 as the chosen sprite.
	/// </summary>
	public void SelectJobDaoshi()
	{
		mJob = JOB_DAOSHI;
		mSelectJob[2].spriteName = mSelectJob[2].spriteName.Replace("_1", string.Empty);
		mAbstract.spriteName = mSelectJob[2].spriteName + "zi";
		if (!mSelectJob[0].spriteName.Contains("_1"))
		{
			mSelectJob[0].spriteName = mSelectJob[0].spriteName + "_1";
		}
		if (!mSelectJob[1].spriteName.Contains("_1"))
		{
			mSelectJob[1].spriteName = mSelectJob[1].spriteName + "_1";
		}
		
		ChangeCharacterImage();
	}
	
	/// <summary>
	/// Picks the pair of portrait sprites for mJob and sets an x offset for them: -40 for
	/// JOB_ZHANSHI and -29 for the other two jobs. An unknown mJob leaves the sprites unchanged but
	/// still resizes them.
	/// </summary>
	public void ChangeCharacterImage()
	{
		switch (mJob)
		{
			case JOB_ZHANSHI:
				mSelectSex[0].spriteName = "nanzhanshi_s";
				mSelectSex[1].spriteName = "nvzhanshi_s";
				mSelectSex[0].transform.localPosition = new Vector3(-40f, mSelectSex[0].transform.localPosition.y, mSelectSex[0].transform.localPosition.z);
				// Both sprites take the y and z of mSelectSex[0], so after this the two share one
				// local position.
				mSelectSex[1].transform.localPosition = new Vector3(-40f, mSelectSex[0].transform.localPosition.y, mSelectSex[0].transform.localPosition.z);
				break;
			
			case JOB_FASHI:
				mSelectSex[0].spriteName = "nanfashi_s";
				mSelectSex[1].spriteName = "nvfashi_s";
				mSelectSex[0].transform.localPosition = new Vector3(-29f, mSelectSex[0].transform.localPosition.y, mSelectSex[0].transform.localPosition.z);
				mSelectSex[1].transform.localPosition = new Vector3(-29f, mSelectSex[0].transform.localPosition.y, mSelectSex[0].transform.localPosition.z);
				break;
			
			case JOB_DAOSHI:
				mSelectSex[0].spriteName = "nandaoshi_s";
				mSelectSex[1].spriteName = "nvdaoshi_s";
				mSelectSex[0].transform.localPosition = new Vector3(-29f, mSelectSex[0].transform.localPosition.y, mSelectSex[0].transform.localPosition.z);
				mSelectSex[1].transform.localPosition = new Vector3(-29f, mSelectSex[0].transform.localPosition.y, mSelectSex[0].transform.localPosition.z);
				break;
			
			default:
				break;
		}
		
		// Resizes the widgets to the new sprites' native pixel size, since the sprite names may
		// have changed above.
		mSelectSex[0].MakePixelPerfect();
		mSelectSex[1].MakePixelPerfect();
	}

	/// <summary>
	/// Returns soure unchanged; type is not used.
	/// </summary>
	private string GetName(string soure, int type)
	{
		return soure;
	}

	/// <summary>
	/// Hides the create panel and then shows the select panel. A single Msgparam is reused for both
	/// sends. GameObject.SendMessage runs the receiver immediately, so the first message is handled
	/// before msgType and param are overwritten.
	/// </summary>
	public void ShowSelectCharacter()
	{
		InterSource.Msgparam mCreadata = new InterSource.Msgparam();
		mCreadata.msgType = MSG_HIDE_CREATEROLE_UI;
		Global.mUIReceive.SendMessage("uiToui", mCreadata);
		mCreadata.msgType = MSG_SHOW_SELECTROLE_UI;
		mCreadata.param = null;
		Global.mUIReceive.SendMessage("uiToui", mCreadata);
	}
	
	/// <summary>
	/// Marks the connection as creating before sending the request. The name gets the current area
	/// as a prefix; for example, area 3 and label "abc" give "【3区】abc". Login receives the same
	/// prefixed name through SetCharacterName. A single space is passed as the last argument.
	/// </summary>
	public void GotoCreateCharacter()
	{
		DisplayMap.mConnectState = CONNECT_STATE_CREATEING;
		string mName = "【" + DisplayMap.mGameArea + "区】" + mCreateNameLabel.text; 
		mTarget.SendMessage("SetCharacterName", mName);
		Global.mInterClient.CreateCharacter(mName, mJob, mSex, " ");
	}
	
	/// <summary>
	/// The AddCharacter step is skipped if Global.mUIReceive has no UIMsgReceive component. The
	/// rest still runs.
	/// </summary>
	public void SuccessCreate()
	{
		UIMsgReceive mUIMsgRev = Global.mUIReceive.GetComponent<UIMsgReceive>();
		if(mUIMsgRev != null)
		{
			mUIMsgRev._LoginController.AddCharacter();
		}
		DisplayMap.mIsFirstInGame = true;
		DisplayMap.mConnectState = CONNECT_STATE_SUCCESSCREATE;
		// Hides the create panel with param "startgame", unlike ShowSelectCharacter, which sends
		// it with a null param and then shows the select panel. StartGame is then sent to Login.
		InterSource.Msgparam mshow = new InterSource.Msgparam();
		mshow.msgType = MSG_HIDE_CREATEROLE_UI;
		mshow.param = "startgame";
		Global.mUIReceive.SendMessage("uiToui", mshow);
		mTarget.SendMessage("StartGame");
		
		// Saves the label text without the area prefix that GotoCreateCharacter added, together
		// with the job and sex codes.
		PlayerPrefs.SetString("CreateRoleName", mCreateNameLabel.text);
		PlayerPrefs.SetInt("CreateRoleJob", mJob);
		PlayerPrefs.SetInt("CreateRoleSex", mSex);
	}
	
	/// <summary>
	/// Only ERROR_SAME_NAME, ERROR_NAME_INVALID and ERROR_UNSCRIPT show a tip. ERROR_DATABASE and
	/// unknown codes leave the panel as it is, and DisplayMap.mConnectState keeps its creating
	/// value.
	/// </summary>
	public void FailCreate(int error_type)
	{
		switch (error_type)
		{
			case ERROR_DATABASE:
				
				break;
			
			case ERROR_SAME_NAME:
				mTipsTextLab.text = "你输入的名字已被占用，请重新输入";
				mFailCreateTips.SetActive(true);
				break;
			
			// Both codes fall through to the same invalid-character message.
			case ERROR_NAME_INVALID:
			case ERROR_UNSCRIPT:
				mTipsTextLab.text = "名字不能包含非法字符，请重新输入";
				mFailCreateTips.SetActive(true);
				break;
			
			default:
				break;
		}
	}

	/// <summary>
	/// Hides the tip shown by FailCreate. The name label is not changed, so the player can edit it
	/// or draw a new one and retry.
	/// </summary>
	public void QuitNameExist()
	{
		mFailCreateTips.SetActive(false);
	}
	
	/// <summary>
	/// Delegates to Global.OpenCloseSound. Nothing in this class calls it.
	/// </summary>
	private void PlaySound()
	{
		Global.OpenCloseSound();
	}
}
