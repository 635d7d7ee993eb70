/*
 * Holds a fixed palette of named colors, grouped by scheme and by the element they belong to:
 * window frame, window back, pane, and button frame, focus and selection. Every field is a mutable
 * internal instance field set when the object is built, so each instance carries its own copy.
 * Fields ending in Begin and End come in pairs named for the same element.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.Extensions
{
	internal class OfficeColors
	{
		// AERO
		internal Color clWndFrameAero		= Color.FromArgb(153,180,209);
		/// <summary>
		/// Unlike the FromArgb fields, this one refers to a named system color rather than a fixed
		/// RGB value.
		/// </summary>
		internal Color clWndBackAero		= SystemColors.Control;
		internal Color clBtnFrameAero 		= Color.FromArgb(105,187,227);
		internal Color clBtnFrameShadowAero = Color.FromArgb(79,143,174);
		
		// BLUE
		internal Color clWndFrameBlue 		= Color.FromArgb(0,44,148);
		/// <summary>
		/// Despite the heading above, this group holds frame colors for four schemes: Blue,
		/// HomeStead, Metallic and Classic, with Classic taken from the system.
		/// </summary>
		internal Color clWndFrameHomeStead	= Color.FromArgb(99,130,90);
		internal Color clWndFrameMetallic	= Color.FromArgb(123,125,148)	;
		internal Color clWndFrameClassic	= SystemColors.ControlDark		;

		internal Color clWndBackBlue	 	= Color.FromArgb(214,227,247)	;
		internal Color clWndBackHomeStead	= Color.FromArgb(239,239,231)	;
		internal Color clWndBackMetallic	= Color.FromArgb(247,243,247)	;
		internal Color clWndBackClassic		= SystemColors.ControlLightLight;

		internal Color clMSOBtnFocusedStyleBegin = Color.FromArgb(255,245,204)	;
		internal Color clMSOBtnFocusedStyleEnd  = Color.FromArgb(255,220,122)	;
		internal Color clMSOBtnFrameFocused 	= Color.FromArgb(255,189,105)	;
		internal Color clMSOBtnFrameSelected  	= Color.FromArgb(251,203,60)	;

		internal Color clMSOBtnSelectedStyleBegin = Color.FromArgb(252,151,61)	;
		internal Color clMSOBtnSelectedStyleEnd  = Color.FromArgb(255,184,94)	;

		/// <summary>
		/// The Blue, Silver and Black MSO groups each define the same five roles: a pane pair, a
		/// window frame, and a window back pair.
		/// </summary>
		internal Color clMSOPaneBlueBegin 		= Color.FromArgb(227,239,255)	;
		internal Color clMSOPaneBlueEnd  	 	= Color.FromArgb(179,212,255)	;
		internal Color clMSOWndFrameBlue 		= Color.FromArgb(101,147,207)	;
		internal Color clMSOWndBackBlueBegin 	= Color.FromArgb(191,219,255)	;
		internal Color clMSOWndBackBlueEnd  	= Color.FromArgb(101,145,205)	;

		internal Color clMSOPaneSilverBegin 	= Color.FromArgb(242,242,249)	;
		internal Color clMSOPaneSilverEnd  	 	= Color.FromArgb(153,151,181)	;
		internal Color clMSOWndFrameSilver 		= Color.FromArgb(111,112,116)	;
		internal Color clMSOWndBackSilverBegin 	= Color.FromArgb(207,211,220)	;
		internal Color clMSOWndBackSilverEnd  	= Color.FromArgb(155,159,166)	;

		internal Color clMSOPaneBlackBegin 		= Color.FromArgb(255,255,255)	;
		internal Color clMSOPaneBlackEnd  	 	= Color.FromArgb(189,193,200)	;
		internal Color clMSOWndFrameBlack 		= Color.FromArgb(76,83,92)	;
		internal Color clMSOWndBackBlackBegin 	= Color.FromArgb(83,83,83)	;
		internal Color clMSOWndBackBlackEnd  	= Color.FromArgb(15,15,15)	;

		/// <summary>
		/// Royale defines only a pane pair, with no frame or back fields of its own.
		/// </summary>
		internal Color clPaneRoyaleBegin 	= Color.FromArgb(247,247,247);
		internal Color clPaneRoyaleEnd  	 = Color.FromArgb(239,235,239);
		
		// advanced
		internal Color clPaneClassicBegin 	= Color.FromArgb(247,243,247);
		internal Color clPaneClassicEnd  	 = Color.FromArgb(214,211,206);

		internal Color clPaneBlueBegin 	= Color.FromArgb(216,233,253);
		internal Color clPaneBlueEnd  	 = Color.FromArgb(123,164,224);

		internal Color clPaneHomeSteadBegin 	= Color.FromArgb(239,243,214);
		internal Color clPaneHomeSteadEnd  	 = Color.FromArgb(181,199,140);

		internal Color clPaneMetallicBegin 	= Color.FromArgb(247,243,255);
		internal Color clPaneMetallicEnd  	 = Color.FromArgb(148,146,181);

		/// <summary>
		/// clBtnFrameBlue repeats the value of clWndFrameBlue, yet the two are separate fields, so
		/// changing one leaves the other as it was.
		/// </summary>
		internal Color clBtnFrameClassic  = Color.FromArgb(8,36,107);
		internal Color clBtnFrameBlue  = Color.FromArgb(0,44,148);
		internal Color clBtnFrameHomeStead  = Color.FromArgb(57,93,57);
		internal Color clBtnFrameMetallic  = Color.FromArgb(74,73,107);

		/// <summary>
		/// Both ends of this pair hold the same value, as do the two clBtnSelectClassic ends; any
		/// blend from Begin to End yields a single color for them.
		/// </summary>
		internal Color clBtnFocusedClassicBegin = Color.FromArgb(181,190,214);
		internal Color clBtnFocusedClassicEnd  = Color.FromArgb(181,190,214);


		/// <summary>
		/// This focused pair has no scheme in its name, unlike the select pairs below, which come
		/// in one pair for each of Classic, Blue, HomeStead and Metallic.
		/// </summary>
		internal Color clBtnFocusedStyleBegin = Color.FromArgb(255,235,189);
		internal Color clBtnFocusedStyleEnd  = Color.FromArgb(255,211,148);

		internal Color clBtnSelectClassicBegin 	= Color.FromArgb(247,247,247);
		internal Color clBtnSelectClassicEnd  	= Color.FromArgb(247,247,247);

		internal Color clBtnSelectBlueBegin 	= Color.FromArgb(231,239,255);
		internal Color clBtnSelectBlueEnd  		= Color.FromArgb(156,190,239);

		internal Color clBtnSelectHomeSteadBegin = Color.FromArgb(239,239,214);
		internal Color clBtnSelectHomeSteadEnd  = Color.FromArgb(198,211,165);

		internal Color clBtnSelectMetallicBegin = Color.FromArgb(231,235,247);
		internal Color clBtnSelectMetallicEnd  = Color.FromArgb(198,195,214);

	}
}
