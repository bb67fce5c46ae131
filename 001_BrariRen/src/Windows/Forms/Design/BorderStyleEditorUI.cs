/*
 * Provides a modal dialog that edits a border made of four side lines and four corners, with a
 * live preview drawn by a region painter. A caller assigns RegionStyle or BorderStyle, which keeps
 * the edited border as the region's Border, and then shows the form. On Load the option lists are
 * filled and the current color, width, dash style, corner type and radius are derived from the
 * border by majority vote. Those selections live in static fields and reach a side or corner only
 * when its preview button is toggled on or a predefined border is applied. The isInternalChange
 * flag keeps code-driven control updates from being written back into the border.
 */
namespace BrariRen.Windows.Forms.Design
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Resources;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using BorderStyle = BrariRen.Windows.Forms.BorderStyle;

	public class BorderStyleEditorUI : System.Windows.Forms.Form
	{
		/// <summary>
		/// These selections are static, so every editor instance reads and writes the same values
		/// and a later dialog starts from the last choices; SetUpSelectedValues overwrites all of
		/// them except showBackGroundFill when the form loads.
		/// </summary>
		private static Color selectedColor;
		private static float selectedLineWidth;
		private static System.Drawing.Drawing2D.DashStyle selectedDashStyle;
		private static CornerType selectedCornerStyle;
		private static Size selectedBorderCornerRadii;
		/// <summary>
		/// Kept across dialogs and copied back into the fill check box on Load when a region style
		/// is present.
		/// </summary>
		private static bool showBackGroundFill;

		private RegionStyle regionStyle;
		private BorderStyle borderStyle;
		/// <summary>
		/// Each flag is set once its setter has run; together they decide whose border is kept when
		/// both RegionStyle and BorderStyle are assigned.
		/// </summary>
		private bool hasRegionStyle;
		private bool hasBorderStyle;
		/// <summary>
		/// Paints the preview panel and also draws the sample borders in the predefined list; it is
		/// disposed together with the form.
		/// </summary>
		private RegionPainter regionPainter;
		private System.Windows.Forms.CheckBox btnTop;
		private System.Windows.Forms.CheckBox btnBottom;
		private System.Windows.Forms.CheckBox btnRight;
		private System.Windows.Forms.CheckBox btnLeft;
		private System.Windows.Forms.Panel pnlPreview;
		private System.Windows.Forms.CheckBox btnBottomRight;
		private System.Windows.Forms.CheckBox btnBottomLeft;
		private System.Windows.Forms.CheckBox btnTopRight;
		private System.Windows.Forms.CheckBox btnTopLeft;
		private System.Windows.Forms.Panel pnlColor;
		private System.Windows.Forms.Panel pnlContent;
		private System.Windows.Forms.Button btnDropdown;
		private System.Windows.Forms.Design.IWindowsFormsEditorService edSvc;
		private System.Windows.Forms.ComboBox cmbThickness;
		/// <summary>
		/// True while code, not the user, changes controls; handlers that check it then skip
		/// writing into the border or the selections. UpdateCheckBoxes, Load and the constructor
		/// raise it and clear it again at their end.
		/// </summary>
		private bool isInternalChange;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.CheckBox chkBackGroundFill;
		private System.Windows.Forms.GroupBox groupBoxLineStyle;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ListBox listPredefined;
		private System.Windows.Forms.Button btnApplyPredefined;
		private System.Windows.Forms.RadioButton rbCornerSmall;
		private System.Windows.Forms.RadioButton rbCornerMedium;
		private System.Windows.Forms.RadioButton rbCornerLarge;
		private System.Windows.Forms.ComboBox cmbLineStyle;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.ComboBox comboCornerType;

		public RegionStyle RegionStyle
		{
			// Handles the RegionStyle of the container to paint.
			get{ return this.regionStyle; }
			set
			{
				// Assigning the same reference does nothing, so the painter is not rebuilt.
				if( this.regionStyle != value)
				{
					this.regionStyle = value;
					this.HasRegionStyle = true;
					// A border assigned earlier through BorderStyle takes precedence over the
					// border the new region brings.
					if (this.HasBorderStyle)
					{ 
						this.regionStyle.Border = this.borderStyle; 
					}
					else
					{
						// Otherwise the region's own border is the one edited.
						this.borderStyle = this.regionStyle.Border;
					}

					// A new painter is needed because the region it paints has changed; the old
					// one is released.
					if (this.regionPainter != null)
					{
						this.regionPainter.Dispose();
					}
					this.regionPainter = new RegionPainter(this, this.regionStyle);

					// Refreshes the side and corner buttons from the border now being edited.
					UpdateCheckBoxes();
				}
			}
		}

		private bool HasRegionStyle
		{
			get {return this.hasRegionStyle;}
			set {this.hasRegionStyle = value;}
		}

		private bool HasBorderStyle
		{
			get {return this.hasBorderStyle;}
			set {this.hasBorderStyle = value;}
		}


		public BorderStyle BorderStyle
		{
			// Handles the BorderStyle of the container to paint.
			get{ return this.borderStyle; }
			set
			{
				if (this.borderStyle != value)
				{
					this.borderStyle = value;
					this.HasBorderStyle = true;

					// Without a region a fresh RegionStyle and painter are made so the preview has
					// something to paint; either way the border is then placed into the region.
					if (!this.HasRegionStyle)
					{
						this.regionStyle = new RegionStyle();
						this.regionPainter = new RegionPainter(this, this.regionStyle);
					}

					this.regionStyle.Border = this.borderStyle;

					UpdateCheckBoxes();
				}				
			}
		}

		/// <summary>
		/// Maps the corner radio buttons to a radius: Small gives 5 by 5, Medium 10 by 10, and
		/// anything else, including no button checked, 20 by 20.
		/// </summary>
		Size BorderCornerRadii
		{
			get
			{
				if(rbCornerSmall.Checked )
					return new Size(5,5);
				else if ( rbCornerMedium.Checked )
					return new Size(10,10);
				else
					return new Size(20,20);
			}
		}

	  
		public BorderStyleEditorUI()
		{
			// The flag is raised around InitializeComponent so handlers that check it ignore
			// events raised while the designer code sets initial values.
			this.isInternalChange = true;
			InitializeComponent();
			this.isInternalChange = false;
		}

		public BorderStyleEditorUI(System.Windows.Forms.Design.IWindowsFormsEditorService svc) : this()
		{
			// Save the IWindowsFormsEditorService
			this.edSvc = svc;
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BorderStyleEditorUI));
			this.btnTop = new System.Windows.Forms.CheckBox();
			this.btnBottom = new System.Windows.Forms.CheckBox();
			this.btnRight = new System.Windows.Forms.CheckBox();
			this.btnLeft = new System.Windows.Forms.CheckBox();
			this.pnlPreview = new System.Windows.Forms.Panel();
			this.btnBottomRight = new System.Windows.Forms.CheckBox();
			this.btnBottomLeft = new System.Windows.Forms.CheckBox();
			this.btnTopRight = new System.Windows.Forms.CheckBox();
			this.btnTopLeft = new System.Windows.Forms.CheckBox();
			this.pnlColor = new System.Windows.Forms.Panel();
			this.btnDropdown = new System.Windows.Forms.Button();
			this.pnlContent = new System.Windows.Forms.Panel();
			this.cmbThickness = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.chkBackGroundFill = new System.Windows.Forms.CheckBox();
			this.groupBoxLineStyle = new System.Windows.Forms.GroupBox();
			this.cmbLineStyle = new System.Windows.Forms.ComboBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.rbCornerMedium = new System.Windows.Forms.RadioButton();
			this.rbCornerSmall = new System.Windows.Forms.RadioButton();
			this.comboCornerType = new System.Windows.Forms.ComboBox();
			this.rbCornerLarge = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.btnApplyPredefined = new System.Windows.Forms.Button();
			this.listPredefined = new System.Windows.Forms.ListBox();
			this.button2 = new System.Windows.Forms.Button();
			this.pnlColor.SuspendLayout();
			this.groupBoxLineStyle.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnTop
			// 
			this.btnTop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.btnTop.Appearance = System.Windows.Forms.Appearance.Button;
			this.btnTop.BackColor = System.Drawing.SystemColors.Control;
			this.btnTop.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnTop.Location = new System.Drawing.Point(40, 24);
			this.btnTop.Name = "btnTop";
			this.btnTop.Size = new System.Drawing.Size(120, 16);
			this.btnTop.TabIndex = 1;
			this.btnTop.CheckedChanged += new System.EventHandler(this.btnTop_CheckedChanged);
			// 
			// btnBottom
			// 
			this.btnBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.btnBottom.Appearance = System.Windows.Forms.Appearance.Button;
			this.btnBottom.BackColor = System.Drawing.SystemColors.Control;
			this.btnBottom.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnBottom.Location = new System.Drawing.Point(40, 232);
			this.btnBottom.Name = "btnBottom";
			this.btnBottom.Size = new System.Drawing.Size(120, 16);
			this.btnBottom.TabIndex = 5;
			this.btnBottom.CheckedChanged += new System.EventHandler(this.btnBottom_CheckedChanged);
			// 
			// btnRight
			// 
			this.btnRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.btnRight.Appearance = System.Windows.Forms.Appearance.Button;
			this.btnRight.BackColor = System.Drawing.SystemColors.Control;
			this.btnRight.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnRight.Location = new System.Drawing.Point(168, 48);
			this.btnRight.Name = "btnRight";
			this.btnRight.Size = new System.Drawing.Size(16, 176);
			this.btnRight.TabIndex = 3;
			this.btnRight.CheckedChanged += new System.EventHandler(this.btnRight_CheckedChanged);
			// 
			// btnLeft
			// 
			this.btnLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.btnLeft.Appearance = System.Windows.Forms.Appearance.Button;
			this.btnLeft.BackColor = System.Drawing.SystemColors.Control;
			this.btnLeft.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnLeft.Location = new System.Drawing.Point(16, 48);
			this.btnLeft.Name = "btnLeft";
			this.btnLeft.Size = new System.Drawing.Size(16, 176);
			this.btnLeft.TabIndex = 7;
			this.btnLeft.CheckedChanged += new System.EventHandler(this.btnLeft_CheckedChanged);
			// 
			// pnlPreview
			// 
			this.pnlPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlPreview.BackColor = System.Drawing.Color.White;
			this.pnlPreview.Location = new System.Drawing.Point(40, 48);
			this.pnlPreview.Name = "pnlPreview";
			this.pnlPreview.Size = new System.Drawing.Size(120, 176);
			this.pnlPreview.TabIndex = 8;
			this.pnlPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlPreview_Paint);
			// 
			// btnBottomRight
			// 
			this.btnBottomRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnBottomRight.Appearance = System.Windows.Forms.Appearance.Button;
			this.btnBottomRight.BackColor = System.Drawing.SystemColors.Control;
			this.btnBottomRight.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnBottomRight.Location = new System.Drawing.Point(168, 232);
			this.btnBottomRight.Name = "btnBottomRight";
			this.btnBottomRight.Size = new System.Drawing.Size(16, 16);
			this.btnBottomRight.TabIndex = 4;
			this.btnBottomRight.CheckedChanged += new System.EventHandler(this.btnBottomRight_CheckedChanged);
			// 
			// btnBottomLeft
			// 
			this.btnBottomLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnBottomLeft.Appearance = System.Windows.Forms.Appearance.Button;
			this.btnBottomLeft.BackColor = System.Drawing.SystemColors.Control;
			this.btnBottomLeft.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnBottomLeft.Location = new System.Drawing.Point(16, 232);
			this.btnBottomLeft.Name = "btnBottomLeft";
			this.btnBottomLeft.Size = new System.Drawing.Size(16, 16);
			this.btnBottomLeft.TabIndex = 6;
			this.btnBottomLeft.CheckedChanged += new System.EventHandler(this.btnBottomLeft_CheckedChanged);
			// 
			// btnTopRight
			// 
			this.btnTopRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnTopRight.Appearance = System.Windows.Forms.Appearance.Button;
			this.btnTopRight.BackColor = System.Drawing.SystemColors.Control;
			this.btnTopRight.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnTopRight.Location = new System.Drawing.Point(168, 24);
			this.btnTopRight.Name = "btnTopRight";
			this.btnTopRight.Size = new System.Drawing.Size(16, 16);
			this.btnTopRight.TabIndex = 2;
			this.btnTopRight.CheckedChanged += new System.EventHandler(this.btnTopRight_CheckedChanged);
			// 
			// btnTopLeft
			// 
			this.btnTopLeft.Appearance = System.Windows.Forms.Appearance.Button;
			this.btnTopLeft.BackColor = System.Drawing.SystemColors.Control;
			this.btnTopLeft.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnTopLeft.Location = new System.Drawing.Point(16, 24);
			this.btnTopLeft.Name = "btnTopLeft";
			this.btnTopLeft.Size = new System.Drawing.Size(16, 16);
			this.btnTopLeft.TabIndex = 0;
			this.btnTopLeft.CheckedChanged += new System.EventHandler(this.btnTopLeft_CheckedChanged);
			// 
			// pnlColor
			// 
			this.pnlColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlColor.Controls.Add(this.btnDropdown);
			this.pnlColor.Controls.Add(this.pnlContent);
			this.pnlColor.Location = new System.Drawing.Point(16, 80);
			this.pnlColor.Name = "pnlColor";
			this.pnlColor.Size = new System.Drawing.Size(136, 24);
			this.pnlColor.TabIndex = 15;
			// 
			// btnDropdown
			// 
			this.btnDropdown.Dock = System.Windows.Forms.DockStyle.Right;
			this.btnDropdown.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnDropdown.Image")));
			this.btnDropdown.Location = new System.Drawing.Point(112, 0);
			this.btnDropdown.Name = "btnDropdown";
			this.btnDropdown.Size = new System.Drawing.Size(20, 20);
			this.btnDropdown.TabIndex = 1;
			this.btnDropdown.Click += new System.EventHandler(this.btnDropdown_Click);
			// 
			// pnlContent
			// 
			this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlContent.Name = "pnlContent";
			this.pnlContent.Size = new System.Drawing.Size(132, 20);
			this.pnlContent.TabIndex = 0;
			this.pnlContent.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlContent_Paint);
			// 
			// cmbThickness
			// 
			this.cmbThickness.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cmbThickness.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbThickness.ItemHeight = 16;
			this.cmbThickness.Items.AddRange(new object[] {
															  "1",
															  "2",
															  "3",
															  "4",
															  "5",
															  "6",
															  "7",
															  "8",
															  "9",
															  "10"});
			this.cmbThickness.Location = new System.Drawing.Point(16, 144);
			this.cmbThickness.Name = "cmbThickness";
			this.cmbThickness.Size = new System.Drawing.Size(136, 22);
			this.cmbThickness.TabIndex = 3;
			this.cmbThickness.SelectedIndexChanged += new System.EventHandler(this.cmbThickness_SelectedIndexChanged);
			this.cmbThickness.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbThickness_DrawItem);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(56, 16);
			this.label3.TabIndex = 1;
			this.label3.Text = "Color";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 120);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(56, 16);
			this.label4.TabIndex = 2;
			this.label4.Text = "Thickness";
			// 
			// button1
			// 
			this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button1.Location = new System.Drawing.Point(408, 312);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(80, 24);
			this.button1.TabIndex = 4;
			this.button1.Text = "OK";
			// 
			// chkBackGroundFill
			// 
			this.chkBackGroundFill.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkBackGroundFill.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkBackGroundFill.Location = new System.Drawing.Point(48, 256);
			this.chkBackGroundFill.Name = "chkBackGroundFill";
			this.chkBackGroundFill.Size = new System.Drawing.Size(136, 24);
			this.chkBackGroundFill.TabIndex = 9;
			this.chkBackGroundFill.Text = "Show BackGround Fill";
			this.chkBackGroundFill.CheckedChanged += new System.EventHandler(this.chkBackGroundFill_CheckedChanged);
			// 
			// groupBoxLineStyle
			// 
			this.groupBoxLineStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.groupBoxLineStyle.Controls.AddRange(new System.Windows.Forms.Control[] {
																							this.cmbLineStyle,
																							this.label3,
																							this.pnlColor,
																							this.label4,
																							this.cmbThickness});
			this.groupBoxLineStyle.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBoxLineStyle.Location = new System.Drawing.Point(16, 120);
			this.groupBoxLineStyle.Name = "groupBoxLineStyle";
			this.groupBoxLineStyle.Size = new System.Drawing.Size(168, 184);
			this.groupBoxLineStyle.TabIndex = 1;
			this.groupBoxLineStyle.TabStop = false;
			this.groupBoxLineStyle.Text = " Line Style ";
			// 
			// cmbLineStyle
			// 
			this.cmbLineStyle.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cmbLineStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbLineStyle.ItemHeight = 16;
			this.cmbLineStyle.Location = new System.Drawing.Point(16, 24);
			this.cmbLineStyle.Name = "cmbLineStyle";
			this.cmbLineStyle.Size = new System.Drawing.Size(136, 22);
			this.cmbLineStyle.TabIndex = 0;
			this.cmbLineStyle.SelectedIndexChanged += new System.EventHandler(this.cmbLineStyle_SelectedIndexChanged);
			this.cmbLineStyle.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbLineStyle_DrawItem);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.rbCornerMedium,
																					this.rbCornerSmall,
																					this.comboCornerType,
																					this.rbCornerLarge});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(16, 16);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(168, 88);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = " Corner Style ";
			// 
			// rbCornerMedium
			// 
			this.rbCornerMedium.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbCornerMedium.Location = new System.Drawing.Point(64, 56);
			this.rbCornerMedium.Name = "rbCornerMedium";
			this.rbCornerMedium.Size = new System.Drawing.Size(48, 24);
			this.rbCornerMedium.TabIndex = 2;
			this.rbCornerMedium.Text = "Med";
			this.rbCornerMedium.CheckedChanged += new System.EventHandler(this.rbCorner_CheckChanged);
			// 
			// rbCornerSmall
			// 
			this.rbCornerSmall.Checked = true;
			this.rbCornerSmall.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbCornerSmall.Location = new System.Drawing.Point(16, 56);
			this.rbCornerSmall.Name = "rbCornerSmall";
			this.rbCornerSmall.Size = new System.Drawing.Size(56, 24);
			this.rbCornerSmall.TabIndex = 1;
			this.rbCornerSmall.TabStop = true;
			this.rbCornerSmall.Text = "Small";
			this.rbCornerSmall.CheckedChanged += new System.EventHandler(this.rbCorner_CheckChanged);
			// 
			// comboCornerType
			// 
			this.comboCornerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboCornerType.Items.AddRange(new object[] {
																 "Normal",
																 "Mitre",
																 "Round"});
			this.comboCornerType.Location = new System.Drawing.Point(16, 24);
			this.comboCornerType.Name = "comboCornerType";
			this.comboCornerType.Size = new System.Drawing.Size(136, 21);
			this.comboCornerType.TabIndex = 0;
			this.comboCornerType.SelectedIndexChanged += new System.EventHandler(this.comboCornerType_SelectedIndexChanged);
			// 
			// rbCornerLarge
			// 
			this.rbCornerLarge.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbCornerLarge.Location = new System.Drawing.Point(112, 56);
			this.rbCornerLarge.Name = "rbCornerLarge";
			this.rbCornerLarge.Size = new System.Drawing.Size(48, 24);
			this.rbCornerLarge.TabIndex = 3;
			this.rbCornerLarge.Text = "Large";
			this.rbCornerLarge.CheckedChanged += new System.EventHandler(this.rbCorner_CheckChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.btnBottomLeft,
																					this.btnBottomRight,
																					this.btnBottom,
																					this.btnLeft,
																					this.btnTopRight,
																					this.btnTop,
																					this.pnlPreview,
																					this.chkBackGroundFill,
																					this.btnRight,
																					this.btnTopLeft});
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(392, 16);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(200, 288);
			this.groupBox2.TabIndex = 3;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = " Preview ";
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.btnApplyPredefined,
																					this.listPredefined});
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Location = new System.Drawing.Point(200, 16);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(176, 288);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = " Predefined Border ";
			// 
			// btnApplyPredefined
			// 
			this.btnApplyPredefined.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnApplyPredefined.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnApplyPredefined.Location = new System.Drawing.Point(80, 248);
			this.btnApplyPredefined.Name = "btnApplyPredefined";
			this.btnApplyPredefined.TabIndex = 1;
			this.btnApplyPredefined.Text = "Preview >>";
			this.btnApplyPredefined.Click += new System.EventHandler(this.btnApplyPredefined_Click);
			// 
			// listPredefined
			// 
			this.listPredefined.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.listPredefined.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.listPredefined.IntegralHeight = false;
			this.listPredefined.ItemHeight = 60;
			this.listPredefined.Location = new System.Drawing.Point(16, 24);
			this.listPredefined.Name = "listPredefined";
			this.listPredefined.ScrollAlwaysVisible = true;
			this.listPredefined.Size = new System.Drawing.Size(144, 208);
			this.listPredefined.TabIndex = 0;
			this.listPredefined.DoubleClick += new System.EventHandler(this.listPredefined_DoubleClick);
			this.listPredefined.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listPredefined_DrawItem);
			// 
			// button2
			// 
			this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button2.Location = new System.Drawing.Point(496, 312);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(80, 24);
			this.button2.TabIndex = 5;
			this.button2.Text = "Cancel";
			// 
			// BorderStyleEditorUI
			// 
			this.AcceptButton = this.button1;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.button2;
			this.ClientSize = new System.Drawing.Size(600, 350);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.button2,
																		  this.groupBox3,
																		  this.groupBox2,
																		  this.groupBox1,
																		  this.groupBoxLineStyle,
																		  this.button1});
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BorderStyleEditorUI";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Border Style Editor";
			this.Load += new System.EventHandler(this.BorderStyleEditorUI_Load);
			this.pnlColor.ResumeLayout(false);
			this.groupBoxLineStyle.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Corner types are shown by their enum names, so the combo strings Normal, Mitre and Round
		/// round-trip through this method and StringToCornerType.
		/// </summary>
		private static string CornerTypeToString(CornerType style)
		{
			return style.ToString ();
		}

		private static CornerType StringToCornerType(string text)
		{
			// Enum.Parse throws ArgumentException for a name that is not a CornerType member.
			return (CornerType)Enum.Parse (typeof(CornerType),text);
		}

		/// <summary>
		/// Sets the corner's visibility and, only when it becomes visible, stamps it with the
		/// current color, width, dash style, corner type and radius; a hidden corner keeps its old
		/// settings.
		/// </summary>
		private void MakeCorner(CornerStyle cornerStyle, bool visible)
		{
			cornerStyle.LineStyle.Visible = visible;
			if( cornerStyle.LineStyle.Visible )
			{
				cornerStyle.LineStyle.Color = selectedColor;
				cornerStyle.LineStyle.Width = selectedLineWidth;
				cornerStyle.LineStyle.Style = selectedDashStyle;
				cornerStyle.CornerType = selectedCornerStyle;
				cornerStyle.BorderCornerRadii = selectedBorderCornerRadii;
			}
		}

		/// <summary>
		/// Mirrors the visibility of every side and corner into the toggle buttons with
		/// isInternalChange raised, so their CheckedChanged handlers do not restyle lines with the
		/// current selections.
		/// </summary>
		private void UpdateCheckBoxes()
		{
			this.isInternalChange = true;
			// Update the directional line buttons.
			btnLeft.Checked = borderStyle.LeftLine.Visible;
			btnRight.Checked = borderStyle.RightLine.Visible;
			btnTop.Checked = borderStyle.TopLine.Visible;
			btnBottom.Checked = borderStyle.BottomLine.Visible;

			// Update the corner line buttons.
			btnBottomLeft.Checked = borderStyle.BottomLeftCorner.LineStyle.Visible;
			btnBottomRight.Checked = borderStyle.BottomRightCorner.LineStyle.Visible;
			btnTopLeft.Checked = borderStyle.TopLeftCorner.LineStyle.Visible;
			btnTopRight.Checked = borderStyle.TopRightCorner.LineStyle.Visible;

			this.isInternalChange = false;	
		}

		/// <summary>
		/// Loads the majority values from the border, then selects them in the controls. A value
		/// with no matching item leaves the current selection alone; a width of 1.5, for instance,
		/// matches none of the floats 1 to 10.
		/// </summary>
		private void GetModeData()
		{
			this.SetUpSelectedValues();

			// Select the matching dash style.
			foreach(DashStyle d in cmbLineStyle.Items)
			{
				if(d.Equals(selectedDashStyle))
				{
					cmbLineStyle.SelectedItem = d;
					break;
				}
			}
		
			// Select the matching line width.
			foreach(float s in cmbThickness.Items)
			{
				if(s.Equals(selectedLineWidth))
				{
					cmbThickness.SelectedItem = s;
					break;
				}
			}
		
			// Select the matching corner type.
			foreach(string s in comboCornerType.Items)
			{
				if(s.Equals(CornerTypeToString(selectedCornerStyle)))
				{
					comboCornerType.SelectedItem = s;
					break;
				}
			}

			// Only 5, 10 and 20 map to a radio button; any other radius, such as 7 by 7, checks
			// Medium. Checking a radio raises rbCorner_CheckChanged, which ignores
			// isInternalChange and recomputes selectedBorderCornerRadii from the buttons.
			if( selectedBorderCornerRadii.Equals(new Size(5,5)))
				rbCornerSmall.Checked = true;
			else if( selectedBorderCornerRadii.Equals(new Size(10,10)))
				rbCornerMedium.Checked = true;
			else if( selectedBorderCornerRadii.Equals(new Size(20,20)))
				rbCornerLarge.Checked = true;
			else
				rbCornerMedium.Checked = true;

		}

		/// <summary>
		/// Picks, for each property, the value used most often: corner type and radius over the
		/// corners from GetCorners, then color, dash style and width over the lines from GetSides.
		/// Counts are kept in a Hashtable keyed by value, and a key replaces the current pick only
		/// with a strictly higher count, so a tie goes to whichever key the table enumerates first.
		/// For corners Round, Round, Normal, Mitre the counts are 2, 1 and 1, and Round is chosen.
		/// </summary>
		private void SetUpSelectedValues()
		{
			Hashtable counts = new Hashtable();

			// first get most common corner type.
			CornerStyle[] corners = borderStyle.GetCorners();
			foreach(CornerStyle corner in corners)
			{
				if( counts.ContainsKey(corner.CornerType) )
				{
					int count = (int)counts[corner.CornerType];
					counts[corner.CornerType] = ++count;
				}
				else
				{
					counts.Add(corner.CornerType, 1);
				}
			}
			
			int highest = 0;
			// Kept only when GetCorners returns no corners, because any counted key beats a
			// highest count of zero.
			CornerType cornerType = CornerType.Normal;
			foreach(CornerType key in counts.Keys)
			{
				int count = (int)counts[key];
				if( count > highest )
				{
					highest = count;
					cornerType = key;
				}
			}
			selectedCornerStyle = cornerType;

			// then get most common corner radii.
			counts.Clear();
			foreach(CornerStyle corner in corners)
			{
				if( counts.ContainsKey(corner.BorderCornerRadii) )
				{
					int count = (int)counts[corner.BorderCornerRadii];
					counts[corner.BorderCornerRadii] = ++count;
				}
				else
				{
					counts.Add(corner.BorderCornerRadii, 1);
				}
			}
			
			highest = 0;
			// As with the corner type, 10 by 10 remains only when there are no corners to count.
			Size radii = new Size(10,10);
			foreach(Size key in counts.Keys)
			{
				int count = (int)counts[key];
				if( count > highest )
				{
					highest = count;
					radii = key;
				}
			}
			selectedBorderCornerRadii = radii;

			// next get the line styles in use.
			LineStyle[] sides = borderStyle.GetSides();

			// first count of each color to see which is the most common.	
			counts.Clear();
			foreach(LineStyle side in sides)
			{
				if( counts.ContainsKey(side.Color) )
				{
					int count = (int)counts[side.Color];
					counts[side.Color] = ++count;
				}
				else
				{
					counts.Add(side.Color, 1);
				}
			}
			
			highest = 0;
			// Black here, Solid and width 1 below are kept only when GetSides returns no lines.
			Color color = Color.Black;
			foreach(Color key in counts.Keys)
			{
				int count = (int)counts[key];
				if( count > highest )
				{
					highest = count;
					color = key;
				}
			}
			selectedColor = color;

			// then count of each dash style to see which is the most common.			
			counts.Clear();
			foreach(LineStyle side in sides)
			{
				if( counts.ContainsKey(side.Style) )
				{
					int count = (int)counts[side.Style];
					counts[side.Style] = ++count;
				}
				else
				{
					counts.Add(side.Style, 1);
				}
			}
			
			highest = 0;
			DashStyle dashstyle = DashStyle.Solid;
			foreach(DashStyle key in counts.Keys)
			{
				int count = (int)counts[key];
				if( count > highest )
				{
					highest = count;
					dashstyle = key;
				}
			}
			selectedDashStyle = dashstyle;

			// then count of each width to see which is the most common.
			counts.Clear();
			foreach(LineStyle side in sides)
			{
				if( counts.ContainsKey(side.Width) )
				{
					int count = (int)counts[side.Width];
					counts[side.Width] = ++count;
				}
				else
				{
					counts.Add(side.Width, 1);
				}
			}
			
			highest = 0;
			float width = 1;
			foreach(float key in counts.Keys)
			{
				int count = (int)counts[key];
				if( count > highest )
				{
					highest = count;
					width = key;
				}
			}
			selectedLineWidth = width;
			
		}

		#region Event Handlers



		// Checked changed handlers.

		private void btnTop_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only a line being shown takes the current color, width and dash style; unchecking
			// hides the line but leaves its other settings as they were.
			if( !this.isInternalChange )
			{
				// Update the border style and line style.
				LineStyle ls = borderStyle.TopLine;
				ls.Visible = btnTop.Checked;
				if( ls.Visible )
				{
					ls.Color = selectedColor;
					ls.Width = selectedLineWidth;
					ls.Style = selectedDashStyle;
				}
				// The changed line is assigned back through TopLine before the preview repaints.
				borderStyle.TopLine = ls;

				// Invalidate the preview panel to predict the changes.
				pnlPreview.Invalidate();
			}
		}

		private void btnRight_CheckedChanged(object sender, System.EventArgs e)
		{
			// Same steps as the top line, applied to the right side.
			if( !this.isInternalChange )
			{
				// Update the border style and line style.
				LineStyle ls = borderStyle.RightLine;
				ls.Visible = btnRight.Checked;
				if( ls.Visible )
				{
					ls.Color = selectedColor;
					ls.Width = selectedLineWidth;
					ls.Style = selectedDashStyle;
				}
				borderStyle.RightLine = ls;

				// Invalidate the preview panel to predict the changes.
				pnlPreview.Invalidate();
			}
		}

		private void btnBottom_CheckedChanged(object sender, System.EventArgs e)
		{
			// Same steps as the top line, applied to the bottom side.
			if( !this.isInternalChange )
			{
				// Update the border style and line style.
				LineStyle ls = borderStyle.BottomLine;
				ls.Visible = btnBottom.Checked;
				if( ls.Visible )
				{
					ls.Color = selectedColor;
					ls.Width = selectedLineWidth;
					ls.Style = selectedDashStyle;
				}
				borderStyle.BottomLine = ls;

				// Invalidate the preview panel to predict the changes.
				pnlPreview.Invalidate();
			}
		}

		private void btnLeft_CheckedChanged(object sender, System.EventArgs e)
		{
			// Same steps as the top line, applied to the left side.
			if( !this.isInternalChange )
			{
				// Update the border style and line style.
				LineStyle ls = borderStyle.LeftLine;
				ls.Visible = btnLeft.Checked;
				if( ls.Visible )
				{
					ls.Color = selectedColor;
					ls.Width = selectedLineWidth;
					ls.Style = selectedDashStyle;
				}
				borderStyle.LeftLine = ls;

				// Invalidate the preview panel to predict the changes.
				pnlPreview.Invalidate();
			}
		}

		private void pnlPreview_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// First we need to create the rectangle to paint.
			Rectangle preview = pnlPreview.ClientRectangle;
			// A 10 pixel inset on each side leaves a margin; at the designer size of 120 by 176
			// the border is drawn within 100 by 156.
			preview.Inflate(-10, -10);

			// Make sure that we only paint in this rectangle.
			e.Graphics.SetClip(preview);

			// Paint the control.
			if (this.chkBackGroundFill.Checked)
			{
				// The background is filled first so the border then paints over it.
				regionPainter.PaintBackground(e.Graphics, false, preview);
			}
			
			regionPainter.PaintBorder(e.Graphics, false,  preview);


		}

		/// <summary>
		/// Replaces the designer's string items with DashStyle and float values, which the
		/// owner-draw and selection handlers cast to, and fills the predefined list with seven
		/// sample borders. It then reads the edited border, so RegionStyle or BorderStyle is
		/// expected to be assigned before the form is shown.
		/// </summary>
		private void BorderStyleEditorUI_Load(object sender, EventArgs e)
		{
			this.isInternalChange = true;
			this.cmbLineStyle.Items.Clear();

			DashStyle[] dashStyles = new DashStyle[]{
														DashStyle.Solid,
														DashStyle.Dash, 
														DashStyle.DashDot, 
														DashStyle.DashDotDot, 
														DashStyle.Dot
													};
			foreach(DashStyle style in dashStyles)
			{
				cmbLineStyle.Items.Add (style);			
			}
			// Raises SelectedIndexChanged, which is ignored here because isInternalChange is set.
			cmbLineStyle.SelectedIndex = 0;

			this.cmbThickness.Items.Clear();

			float[] floats = new float[]{1,2,3,4,5,6,7,8,9,10};

			foreach(float fl in floats )
			{
				cmbThickness.Items.Add (fl);
			}

			cmbThickness.SelectedIndex = 0;

			this.listPredefined.Items.Clear();
			BorderStyle[] borderStyles = new BorderStyle[]{
															  BorderStyle.BorderVisible(Color.Black, 1, DashStyle.Solid, CornerType.Normal),
															  BorderStyle.BorderVisible(Color.Black, 1, DashStyle.Solid, CornerType.Mitre),
															  BorderStyle.BorderVisible(Color.Black, 1, DashStyle.Solid, CornerType.Round),
															  BorderStyle.BorderVisibleCornersTop(Color.Black, 1, DashStyle.Solid, CornerType.Mitre),
															  BorderStyle.BorderVisibleCornersTop(Color.Black, 1, DashStyle.Solid, CornerType.Round),
															  BorderStyle.BorderVisibleCornersBottom(Color.Black, 1, DashStyle.Solid, CornerType.Mitre),
															  BorderStyle.BorderVisibleCornersBottom(Color.Black, 1, DashStyle.Solid, CornerType.Round),
														  };

			foreach(BorderStyle borderStyle in borderStyles)
			{
				listPredefined.Items.Add (borderStyle);				
			}
			listPredefined.SelectedIndex = 0;
		
			UpdateCheckBoxes();

			GetModeData();
			// The fill option needs a region to paint, so it is hidden when only a BorderStyle was
			// given; when shown it restores the last static choice.
			if( HasRegionStyle)
			{ 
				this.chkBackGroundFill.Visible = true;
				this.chkBackGroundFill.Checked = showBackGroundFill;
			}
			else
				this.chkBackGroundFill.Visible = false;

			this.isInternalChange = false;	
		}

		private void pnlContent_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			e.Graphics.FillRectangle(Brushes.White, e.ClipRectangle);

			ColorEditor ce = new ColorEditor();
			// The swatch is sized from the panel height: at the designer's 20 pixels it is 22 by
			// 15 at (2, 2), and the color name is drawn from x = 26.
			Rectangle r = new Rectangle(new Point(2, 2), new Size((int) (pnlContent.Height * 1.1), pnlContent.Height - 5));
			ce.PaintValue(selectedColor, e.Graphics, r);
			e.Graphics.DrawRectangle(Pens.Black, r);

			Brush b = new SolidBrush(this.ForeColor);

			e.Graphics.DrawString(selectedColor.ToString(), this.Font, b, 4 + r.Width, 2);													 

			b.Dispose();
		}

		private void btnDropdown_Click(object sender, System.EventArgs e)
		{
			// ColorEditor asks its provider for IWindowsFormsEditorService, so a RuntimeContext
			// tied to pnlColor is registered to host the picker.
			ServiceContainer sc = new ServiceContainer();

			RuntimeContext rt = new RuntimeContext(this, pnlColor);

			sc.AddService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService), rt);

			ColorEditor ce = new ColorEditor();

			// The chosen color goes only into the static selection; existing lines change when a
			// side or corner is toggled on or a predefined border is applied.
			selectedColor = (Color) ce.EditValue(rt, sc, selectedColor);

			pnlContent.Invalidate();
		}

		private void cmbThickness_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			// Each item draws a black line whose pen width is the item's float value, centred
			// vertically with 5 pixel margins; at the item height of 16 the line sits 8 pixels
			// down.
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				// Item is 'selected'.
				ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds, Color.Black, Color.White);
			}
			else
			{
				// Ensure that the background is white (just in case they used OwnerDrawFixed)
				e.Graphics.FillRectangle(Brushes.White, e.Bounds);
			}

			// Figure out where to start the line.
			int nHorzMargin = 5;
			int nVertValue = e.Bounds.Height / 2;

			// Create a pen of the correct thickness.
			Pen p = new Pen(Color.Black);
			p.Width = (float) cmbThickness.Items[e.Index];

			// Draw the sample line.
			e.Graphics.DrawLine(p, new Point(e.Bounds.X + nHorzMargin, e.Bounds.Y + nVertValue), new Point(e.Bounds.X + e.Bounds.Width - nHorzMargin, e.Bounds.Y + nVertValue));

			p.Dispose();
		}

		private void cmbThickness_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Only records the width for later edits; lines already in the border keep theirs
			// until toggled on again or a predefined border is applied.
			if( !isInternalChange )
			{
				selectedLineWidth = (float) cmbThickness.SelectedItem;
			}
		}

		private void chkBackGroundFill_CheckedChanged(object sender, System.EventArgs e)
		{
			// Not guarded by isInternalChange, so restoring the box in Load also stores the same
			// value back.
			showBackGroundFill = chkBackGroundFill.Checked;
			pnlPreview.Invalidate();
		}

		private void comboCornerType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Like the width, the corner type is only recorded and reaches a corner when that
			// corner is toggled on.
			if( !isInternalChange )
			{
				selectedCornerStyle = StringToCornerType(comboCornerType.SelectedItem.ToString());
			}
		}

		private void btnTopLeft_CheckedChanged(object sender, System.EventArgs e)
		{
			if( !this.isInternalChange )
			{
				// Corners are updated through MakeCorner rather than by reading and reassigning a
				// line as the side handlers do.
				MakeCorner(borderStyle.TopLeftCorner, btnTopLeft.Checked);

				// Invalidate the preview panel to predict the changes.
				pnlPreview.Invalidate();
			}
		}

		private void btnTopRight_CheckedChanged(object sender, System.EventArgs e)
		{
			if( !this.isInternalChange )
			{
				MakeCorner(borderStyle.TopRightCorner, btnTopRight.Checked);

				// Invalidate the preview panel to predict the changes.
				pnlPreview.Invalidate();
			}
		}

		private void btnBottomRight_CheckedChanged(object sender, System.EventArgs e)
		{
			if( !this.isInternalChange )
			{
				MakeCorner(borderStyle.BottomRightCorner, btnBottomRight.Checked);

				// Invalidate the preview panel to predict the changes.
				pnlPreview.Invalidate();
			}
		}

		private void btnBottomLeft_CheckedChanged(object sender, System.EventArgs e)
		{
			if( !this.isInternalChange )
			{
				MakeCorner(borderStyle.BottomLeftCorner, btnBottomLeft.Checked);

				// Invalidate the preview panel to predict the changes.
				pnlPreview.Invalidate();
			}
		}

		/// <summary>
		/// Each 60 pixel item is shrunk by 5 on every side to a 50 pixel tall box, clipped to it,
		/// and drawn with the shared painter; a null entry shows text instead.
		/// </summary>
		private void listPredefined_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			// Draw the background color to reflect the selection. 
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				// Item is 'selected'.
				ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds, Color.Black, Color.White);
			}
			else
			{
				e.DrawBackground();	
			}

			Rectangle r = e.Bounds;
			r.Inflate(-5, -5);

			BorderStyle bs = (BorderStyle) listPredefined.Items[e.Index];
			if (bs != null)
			{
				e.Graphics.SetClip(r);

				regionPainter.DrawBorder(e.Graphics,false, r, bs);
			}
			else
				e.Graphics.DrawString("null!", this.Font, Brushes.Black, r.X, r.Y);

		}

		/// <summary>
		/// The predefined border decides which sides and corners are visible and their corner
		/// types; color, dash style, width and radius are then overwritten with the current
		/// selections, the radius taken straight from the radio buttons.
		/// </summary>
		private void btnApplyPredefined_Click(object sender, System.EventArgs e)
		{
			if( listPredefined.SelectedItem != null)
			{
				// Copy the predefines border that is selected.
				BorderStyle predefined = (BorderStyle)listPredefined.SelectedItem;
				borderStyle.CopyFrom (predefined);

				borderStyle.ApplyColor (selectedColor);
				borderStyle.ApplyLineDashStyle (selectedDashStyle);
				borderStyle.ApplyLineWidth (selectedLineWidth);
				borderStyle.ApplyBorderCornerRadii (this.BorderCornerRadii);

				pnlPreview.Invalidate();

				// The buttons and selections are then rebuilt from the new border so they match
				// what the preview shows.
				UpdateCheckBoxes();

				this.SetUpSelectedValues();
				this.GetModeData();
			}
		}

		private void listPredefined_DoubleClick(object sender, System.EventArgs e)
		{
			this.btnApplyPredefined_Click(sender, e);
		}

		/// <summary>
		/// Shared by all three corner radio buttons and not guarded by isInternalChange; the radius
		/// is recomputed from whichever button is checked and the predefined list is repainted.
		/// </summary>
		private void rbCorner_CheckChanged(object sender, System.EventArgs e)
		{
			selectedBorderCornerRadii = this.BorderCornerRadii;
			listPredefined.Invalidate();
		}


		/// <summary>
		/// Draws each entry as a one-pixel black sample line in that item's dash style, laid out
		/// like the thickness items.
		/// </summary>
		private void cmbLineStyle_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				// Item is 'selected'.
				ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds, Color.Black, Color.White);
			}
			else
			{
				// Ensure that the background is white (just in case they used OwnerDrawFixed)
				e.Graphics.FillRectangle(Brushes.White, e.Bounds);
			}

			// Figure out where to start the line.
			int nHorzMargin = 5;
			int nVertValue = e.Bounds.Height / 2;

			// Use the current item's DashStyle to draw the sample line.
			Pen p = new Pen(Color.Black);
			p.DashStyle = (DashStyle)cmbLineStyle.Items[e.Index];

			e.Graphics.DrawLine(p, new Point(e.Bounds.X + nHorzMargin, e.Bounds.Y + nVertValue), new Point(e.Bounds.X + e.Bounds.Width - nHorzMargin, e.Bounds.Y + nVertValue));

			p.Dispose();
		}

		private void cmbLineStyle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Only records the dash style for later edits, as the width and corner type handlers
			// do.
			if( !isInternalChange )
			{
				selectedDashStyle = (DashStyle)cmbLineStyle.SelectedItem;
			}
		}
		#endregion

		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				// Releases the preview painter along with the form's components.
				this.regionPainter.Dispose();
			}

			base.Dispose (disposing);
		}

	}
}
