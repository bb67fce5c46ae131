/*
 * Provides a dialog for editing a TableStyle. A tab pair on the left offers a list of nine
 * built-in presets and a property grid. A panel on the right shows the style applied to a small
 * fixed sample table. Choosing a preset copies it into the edited style, and editing in the grid
 * marks the style "(custom)", so a later preset choice asks before overwriting. The preview is
 * cached in a bitmap controlled by two flags: resized rebuilds the bitmap at the panel's size, and
 * redoRender redraws the table into it; events set a flag and invalidate the panel, whose Paint
 * handler calls RenderTable. If no style was supplied, one is created in the Load handler, so the
 * edited style is null until the form loads.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Data.SqlClient;
using System.Data;

namespace BrariRen.Windows.Forms.Design {
	/// <summary>
	/// Modal dialog that owns the edited TableStyle, the preset list and the cached preview image;
	/// OK and Cancel close it through their DialogResult values.
	/// </summary>
	public class TableStyleEditorUI : System.Windows.Forms.Form {
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.PropertyGrid pgdTableStyle;
        private BrariRen.Windows.Forms.TableStyle tableStyle;
        private System.Windows.Forms.Panel panelPreview;
        private System.Windows.Forms.TabControl tabControlStyles;
        private System.Windows.Forms.TabPage tabStyles;
        private System.Windows.Forms.TabPage tabAdvanced;
        private System.Windows.Forms.ListBox lstStyles;
        private System.Windows.Forms.Label labInstructions;
        private System.ComponentModel.Container components;
        /// <summary>
        /// Stored by the constructor that receives the editor service; nothing else in this class
        /// reads it.
        /// </summary>
        private System.Windows.Forms.Design.IWindowsFormsEditorService edSvc;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnLoad;
        /// <summary>
        /// Raised only while the service-taking constructor runs InitialiseForm; while it is true,
        /// lstStyles_SelectedIndexChanged does nothing.
        /// </summary>
        private bool usingAsForm;

        /// <summary>
        /// The style being edited. Assigning a non-null style points the property grid at it and
        /// makes the preview panel its Owner. Assigning null only clears the field, so the grid
        /// keeps showing the previous object.
        /// </summary>
        public TableStyle TableStyle {
            get {
                return this.tableStyle;
            } set {
                this.tableStyle = value;
                if (this.tableStyle != null) {
                    this.pgdTableStyle.SelectedObject = this.tableStyle;
                    this.tableStyle.Owner = this.panelPreview;
                }
            }
        }

        /// <summary>
        /// Renderer over the sample DataTable, built on first use by UpdateData with the style
        /// current at that moment. btnLoad_Click resets it to null so it is rebuilt around the
        /// newly loaded style.
        /// </summary>
        private Render.DataTableRenderer table = null;
        /// <summary>
        /// True when the table must be drawn into the cached bitmap again. Cleared by
        /// GetPreviewImage after each draw; set by grid paints, property edits, preset choices and
        /// every panel invalidation.
        /// </summary>
        private bool redoRender = true;
        /// <summary>
        /// True when the cached bitmap no longer matches the panel size. Starts true so the first
        /// paint allocates the bitmap.
        /// </summary>
        private bool resized = true;
        /// <summary>
        /// Cached preview, sized to the preview panel's client area; replaced on resize and
        /// released in Dispose.
        /// </summary>
        private Bitmap previewImageBmp = null;
        System.Windows.Forms.Panel panelOuter;
        System.Windows.Forms.Panel panelRHS;
        System.Windows.Forms.Splitter splitter1;
        System.Windows.Forms.Panel panelLHS;
        /// <summary>
        /// The nine preset styles built once per dialog; their order is the order shown in
        /// lstStyles.
        /// </summary>
        private ArrayList defaultTableStyles;

		public TableStyleEditorUI() {
			// The style stays null here until the Load handler supplies a default one.
			this.InitialiseForm();
		}

        public TableStyleEditorUI(TableStyle tableStyle) {
            this.InitialiseForm();
            // Set after InitialiseForm so the grid and panel already exist when the property
            // setter uses them.
            this.TableStyle = tableStyle;
        }

        public TableStyleEditorUI(System.Windows.Forms.Design.IWindowsFormsEditorService svc) {
            // The flag is true only while the form is being built, so list changes made during
            // setup cannot reach the handler, which would read the still-null style. It is lowered
            // straight afterwards, so user choices in the shown dialog are applied.
            this.usingAsForm = true;
            this.InitialiseForm();
            this.usingAsForm = false;
            this.edSvc = svc;
        }

        /// <summary>
        /// Shared by all constructors: builds the controls, then the presets, then fills the list
        /// from them. The order matters because InitialiseStyleList reads defaultTableStyles.
        /// </summary>
        private void InitialiseForm() {
            InitializeComponent();
            this.defaultTableStyles = this.GetDefaultTableStyles();
            this.InitialiseStyleList();
            // Leaves no preset highlighted, so the edited style is not replaced by a list default
            // when the dialog opens.
            this.lstStyles.SelectedIndex = -1;
        }

        /// <summary>
        /// Disposes the designer components container and the cached preview bitmap.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (this.components != null) {
                    this.components.Dispose();
                    this.components = null;
                }
                if (this.previewImageBmp != null) {
                    this.previewImageBmp.Dispose();
                }

            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Builds the layout: a left panel with the Styles tab (preset list, instructions, and Load
        /// and Save buttons created hidden) and the Advanced tab (property grid), a splitter, and a
        /// right panel with the white preview panel and the OK/Cancel buttons. It also wires the
        /// grid, list, preview, button and form Load events used below.
        /// </summary>
        private void InitializeComponent() {
            this.pgdTableStyle = new System.Windows.Forms.PropertyGrid();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panelPreview = new System.Windows.Forms.Panel();
            this.tabControlStyles = new System.Windows.Forms.TabControl();
            this.tabStyles = new System.Windows.Forms.TabPage();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.labInstructions = new System.Windows.Forms.Label();
            this.lstStyles = new System.Windows.Forms.ListBox();
            this.tabAdvanced = new System.Windows.Forms.TabPage();
            this.panelOuter = new System.Windows.Forms.Panel();
            this.panelLHS = new System.Windows.Forms.Panel();
            this.panelRHS = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.tabControlStyles.SuspendLayout();
            this.tabStyles.SuspendLayout();
            this.tabAdvanced.SuspendLayout();
            this.panelOuter.SuspendLayout();
            this.panelRHS.SuspendLayout();
            this.panelLHS.SuspendLayout();
            this.SuspendLayout();
            // 
            // pgdTableStyle
            // 
            this.pgdTableStyle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.pgdTableStyle.CommandsForeColor = System.Drawing.SystemColors.Desktop;
            this.pgdTableStyle.CommandsVisibleIfAvailable = true;
            this.pgdTableStyle.HelpVisible = false;
            this.pgdTableStyle.LargeButtons = false;
            this.pgdTableStyle.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.pgdTableStyle.Location = new System.Drawing.Point(8, 8);
            this.pgdTableStyle.Name = "pgdTableStyle";
            this.pgdTableStyle.Size = new System.Drawing.Size(216, 256);
            this.pgdTableStyle.TabIndex = 0;
            this.pgdTableStyle.Text = "Table Style";
            this.pgdTableStyle.ToolbarVisible = false;
            this.pgdTableStyle.ViewBackColor = System.Drawing.SystemColors.Window;
            this.pgdTableStyle.ViewForeColor = System.Drawing.SystemColors.WindowText;
            this.pgdTableStyle.Paint += new System.Windows.Forms.PaintEventHandler(this.PropertyGrid_OnPaint);
            this.pgdTableStyle.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.PGD_PropertyValueChanged);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOK.Location = new System.Drawing.Point(70, 325);
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(158, 325);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            // 
            // panelPreview
            // 
            this.panelPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPreview.BackColor = System.Drawing.Color.White;
            this.panelPreview.Location = new System.Drawing.Point(16, 40);
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.Size = new System.Drawing.Size(238, 269);
            this.panelPreview.TabIndex = 3;
            this.panelPreview.Resize += new System.EventHandler(this.panelPreview_Resize);
            this.panelPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPreview_Paint);
            // 
            // tabControlStyles
            // 
            this.tabControlStyles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlStyles.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                           this.tabStyles,
                                                                                           this.tabAdvanced});
            this.tabControlStyles.Location = new System.Drawing.Point(8, 16);
            this.tabControlStyles.Name = "tabControlStyles";
            this.tabControlStyles.SelectedIndex = 0;
            this.tabControlStyles.Size = new System.Drawing.Size(240, 296);
            this.tabControlStyles.TabIndex = 4;
            // 
            // tabStyles
            // 
            this.tabStyles.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.btnSave,
                                                                                    this.btnLoad,
                                                                                    this.labInstructions,
                                                                                    this.lstStyles});
            this.tabStyles.Location = new System.Drawing.Point(4, 22);
            this.tabStyles.Name = "tabStyles";
            this.tabStyles.Size = new System.Drawing.Size(232, 270);
            this.tabStyles.TabIndex = 0;
            this.tabStyles.Text = "Styles";
            // 
            // btnSave
            // 
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSave.Location = new System.Drawing.Point(120, 232);
            this.btnSave.Name = "btnSave";
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "Save";
            this.btnSave.Visible = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnLoad.Location = new System.Drawing.Point(24, 232);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.TabIndex = 2;
            this.btnLoad.Text = "Load";
            this.btnLoad.Visible = false;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // labInstructions
            // 
            this.labInstructions.Location = new System.Drawing.Point(16, 8);
            this.labInstructions.Name = "labInstructions";
            this.labInstructions.Size = new System.Drawing.Size(192, 40);
            this.labInstructions.TabIndex = 1;
            this.labInstructions.Text = "Select from one of the preset styles below, or click Advanced to create a custom" +
                " style";
            // 
            // lstStyles
            // 
            this.lstStyles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.lstStyles.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lstStyles.Location = new System.Drawing.Point(16, 56);
            this.lstStyles.Name = "lstStyles";
            this.lstStyles.Size = new System.Drawing.Size(200, 184);
            this.lstStyles.TabIndex = 0;
            this.lstStyles.SelectedIndexChanged += new System.EventHandler(this.lstStyles_SelectedIndexChanged);
            // 
            // tabAdvanced
            // 
            this.tabAdvanced.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                      this.pgdTableStyle});
            this.tabAdvanced.Location = new System.Drawing.Point(4, 22);
            this.tabAdvanced.Name = "tabAdvanced";
            this.tabAdvanced.Size = new System.Drawing.Size(232, 270);
            this.tabAdvanced.TabIndex = 1;
            this.tabAdvanced.Text = "Advanced";
            // 
            // panelOuter
            // 
            this.panelOuter.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                     this.panelRHS,
                                                                                     this.splitter1,
                                                                                     this.panelLHS});
            this.panelOuter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelOuter.Name = "panelOuter";
            this.panelOuter.Size = new System.Drawing.Size(528, 365);
            this.panelOuter.TabIndex = 5;
            // 
            // panelLHS
            // 
            this.panelLHS.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                   this.tabControlStyles});
            this.panelLHS.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLHS.Name = "panelLHS";
            this.panelLHS.Size = new System.Drawing.Size(256, 365);
            this.panelLHS.TabIndex = 0;
            // 
            // panelRHS
            // 
            this.panelRHS.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                   this.panelPreview,
                                                                                   this.btnOK,
                                                                                   this.btnCancel});
            this.panelRHS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRHS.Location = new System.Drawing.Point(261, 0);
            this.panelRHS.Name = "panelRHS";
            this.panelRHS.Size = new System.Drawing.Size(267, 365);
            this.panelRHS.TabIndex = 2;
            // 
            // splitter1
            // 
            this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitter1.Location = new System.Drawing.Point(256, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(5, 365);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // TableStyleEditorUI
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(528, 365);
            this.ControlBox = false;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.panelOuter});
            this.MinimizeBox = false;
            this.Name = "TableStyleEditorUI";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TableStyle Editor";
            this.Load += new System.EventHandler(this.TableStyleEditorUI_Load);
            this.tabControlStyles.ResumeLayout(false);
            this.tabStyles.ResumeLayout(false);
            this.tabAdvanced.ResumeLayout(false);
            this.panelOuter.ResumeLayout(false);
            this.panelRHS.ResumeLayout(false);
            this.panelLHS.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Each repaint of the property grid forces a full redraw of the preview, so the preview
        /// follows the grid even for changes that raise no PropertyValueChanged event.
        /// </summary>
        private void PropertyGrid_OnPaint(object sender, PaintEventArgs e) {
            this.redoRender = true;
            this.panelPreview.Invalidate();
        }

        /// <summary>
        /// A manual edit means the style no longer matches a preset. Clearing the selection
        /// re-enters lstStyles_SelectedIndexChanged with no selected item, which does nothing. The
        /// "(custom)" name is what makes a later preset choice ask for confirmation.
        /// </summary>
        private void PGD_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e) {
            this.lstStyles.SelectedIndex = -1;
            this.tableStyle.Name = "(custom)";
            this.redoRender = true;
            this.panelPreview.Invalidate();
        }

        /// <summary>
        /// Only marks the bitmap for reallocation; the paint triggered by Invalidate does the work
        /// in GetPreviewImage.
        /// </summary>
        private void panelPreview_Resize(object sender, EventArgs e) {
            this.resized = true;
            this.panelPreview.Invalidate();
        }

        /// <summary>
        /// Draws through RenderTable rather than e.Graphics; the cached bitmap means most paints
        /// only copy pixels.
        /// </summary>
        private void panelPreview_Paint(object sender, PaintEventArgs e) {
            this.RenderTable();
        }

        /// <summary>
        /// Attached in the Load handler, not in InitializeComponent. Because of this, every
        /// Invalidate of the panel, including the one from a resize, also schedules a redraw of the
        /// table.
        /// </summary>
        private void panelPreview_Invalidated(object sender, InvalidateEventArgs e) {
            this.redoRender = true;
        }

        /// <summary>
        /// Writes the current style with BinaryFormatter to a fixed file path, replacing any
        /// existing file. Any failure is shown as the full exception text in a message box, and the
        /// stream is closed in finally whether or not writing succeeded. The button is created
        /// hidden.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e) {
            Stream stream = null;
            try {
                stream = File.Open("c:\\tablestyle.xml", FileMode.Create, FileAccess.ReadWrite);
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, this.TableStyle);
            } catch (Exception ex) {
                MessageBox.Show(ex.ToString());
            } finally {
                if (stream != null)
                    stream.Close();
            }
        }

        /// <summary>
        /// Reads a style from the same fixed path that btnSave_Click writes.
        /// </summary>
        private void btnLoad_Click(object sender, EventArgs e) {
            Stream stream = null;
            try {
                stream = File.Open("c:\\tablestyle.xml", FileMode.Open, FileAccess.Read);
                BinaryFormatter formatter = new BinaryFormatter();
                // Goes through the property setter so the grid and preview Owner move to the new
                // object; a failed cast or read leaves the current style in place and only shows
                // the message.
                this.TableStyle = (TableStyle)formatter.Deserialize(stream);
                // The old renderer was built around the previous style object, so it is discarded
                // and UpdateData builds a new one on the next paint.
                this.table = null;
                this.panelPreview.Invalidate();
            } catch (Exception ex) {
                MessageBox.Show(ex.ToString());
            } finally {
                if (stream != null)
                    stream.Close();
            }
        }

        /// <summary>
        /// Applies the selected preset by copying it into the existing style object rather than
        /// replacing it, so the grid target and preview Owner stay the same. Example: with the
        /// current name "Basic", choosing "Standard 1" applies without asking; with "(custom)", a
        /// Yes/No prompt decides.
        /// </summary>
        private void lstStyles_SelectedIndexChanged(object sender, EventArgs e) {
            // Defaults to true, so any non-empty name other than "(custom)", such as a previously
            // chosen preset, is overwritten without a prompt.
            bool apply = true;
            if (!this.usingAsForm) {
                TableStyle selected = this.lstStyles.SelectedItem as TableStyle;
                if (selected != null) {
                    // An empty name is treated like an untouched style and is overwritten
                    // silently.
                    if (this.tableStyle.Name.Length == 0) {
                        apply = true;
                    } else if (this.tableStyle.Name == "(custom)") {
                        apply = MessageBox.Show("Selecting a preset style will overwrite your current style settings. Are you sure you want to do this?", "Apply Style", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                    }
                    if (apply) {
                        this.tableStyle.CopyFrom(selected);
                        // Reassigned after CopyFrom so the grid re-reads the values just copied
                        // in.
                        this.pgdTableStyle.SelectedObject = this.tableStyle;
                        this.panelPreview.Invalidate();
                        // Set after Invalidate; the Invalidated handler sets it too, so the order
                        // between the two lines does not change the result.
                        this.redoRender = true;
                        return;
                    }
                    // The user declined: the highlight is removed so the list does not suggest a
                    // preset that was not applied. This re-raises the event with no selected item,
                    // which returns without effect.
                    this.lstStyles.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Runs before the first paint, so RenderTable and UpdateData always find a non-null style
        /// when the dialog is shown.
        /// </summary>
        private void TableStyleEditorUI_Load(object sender, EventArgs e) {
            if (this.tableStyle == null) {
                // Fallback for the parameterless and editor-service constructors, which never
                // assign a style.
                this.tableStyle = new TableStyle();
            }
            // Repeats what the TableStyle setter does, because this path may have created the
            // style directly in the field.
            this.pgdTableStyle.SelectedObject = this.tableStyle;
            this.tableStyle.Owner = this.panelPreview;
            this.panelPreview.Invalidated += new InvalidateEventHandler(this.panelPreview_Invalidated);
        }

        /// <summary>
        /// Copies the preset objects themselves into the list, so SelectedItem in
        /// lstStyles_SelectedIndexChanged returns one of these instances.
        /// </summary>
        private void InitialiseStyleList()  {
            this.lstStyles.Items.Clear();
            foreach (TableStyle item in this.defaultTableStyles) {
                this.lstStyles.Items.Add(item);
            }
        }

        /// <summary>
        /// Example: a style named "Standard 2" gives the caption "TableStyle Editor - Standard 2";
        /// a null style gives just "TableStyle Editor".
        /// </summary>
        private void UpdateTitle()  {
            string name = "";
            if (this.tableStyle != null)
                name = " - " + this.tableStyle.Name;
            this.Text = $"TableStyle Editor{name}";
        }

        /// <summary>
        /// Ensures the renderer exists, then copies the cached preview to the panel's top-left
        /// corner through a Graphics created for the panel. The caption is refreshed on each paint
        /// so it follows the style's current name.
        /// </summary>
        private void RenderTable() {
            this.UpdateData();
            Graphics previewPanel = this.panelPreview.CreateGraphics();
            previewPanel.DrawImage(this.GetPreviewImage(), 0, 0);

            // The Graphics from CreateGraphics belongs to this method and is released as soon as
            // the bitmap is drawn.
            previewPanel.Dispose();
            this.UpdateTitle();
        }

        /// <summary>
        /// Returns the cached preview, first rebuilding it as the flags require. Only a resize
        /// reallocates the bitmap; redoRender alone reuses it and only redraws its contents.
        /// </summary>
        private Bitmap GetPreviewImage() {
            Rectangle rectIgnored;
            if (this.resized) {
                // A new bitmap starts blank, so a render is forced even if redoRender was already
                // false. The one it replaces is released.
                if (this.previewImageBmp != null) {
                    this.previewImageBmp.Dispose();
                }
                this.previewImageBmp = new Bitmap(this.panelPreview.ClientRectangle.Width, this.panelPreview.ClientRectangle.Height);
                this.resized = false;
                this.redoRender = true;
            }
            // Redraws the whole bitmap from white and leaves the panel itself untouched.
            if (this.redoRender) {
                Rectangle outputRect = this.panelPreview.ClientRectangle;
                // Leaves a 10-pixel margin on each side: a 238 by 269 client area gives an output
                // rectangle at (10, 10) sized 218 by 249.
                outputRect.Inflate(-10, -10);
                Graphics bitmapGraphics = Graphics.FromImage(this.previewImageBmp);
                bitmapGraphics.Clear(Color.White);
                // Reset is called on the renderer before each full redraw.
                this.table.Reset();
                // Receives both the whole client rectangle and the inset output rectangle; the two
                // out results are discarded because the preview uses neither.
                this.table.Draw(bitmapGraphics, this.panelPreview.ClientRectangle, outputRect, out rectIgnored, out _);
                bitmapGraphics.Dispose();
                this.redoRender = false;
            }
            return this.previewImageBmp;
        }

        /// <summary>
        /// Builds the renderer once, over a fixed five-row sample table with three columns, and
        /// does nothing on later calls until btnLoad_Click clears it.
        /// </summary>
        private void UpdateData() {
            if (this.table == null) {
                DataTable dt = new DataTable();
                dt.Columns.Add("Name", typeof (string));
                // Every column is typed as string, so values such as "03" and "01" keep their
                // leading zeros in the preview.
                dt.Columns.Add("Age", typeof (string));
                dt.Columns.Add("Telephone", typeof (string));

                DataRow nRow = dt.NewRow();
                nRow["Name"] = "Fred";
                nRow["Age"] = "22";
                nRow["Telephone"] = "5434567";
                dt.Rows.Add(nRow);

                nRow = dt.NewRow();
                nRow["Name"] = "Bill";
                nRow["Age"] = "65";
                nRow["Telephone"] = "0546234567";
                dt.Rows.Add(nRow);

                nRow = dt.NewRow();
                nRow["Name"] = "Jane";
                nRow["Age"] = "23";
                nRow["Telephone"] = "234567";
                dt.Rows.Add(nRow);

                nRow = dt.NewRow();
                nRow["Name"] = "Annie";
                nRow["Age"] = "03";
                nRow["Telephone"] = "0132467";
                dt.Rows.Add(nRow);

                nRow = dt.NewRow();
                nRow["Name"] = "Danny";
                nRow["Age"] = "01";
                nRow["Telephone"] = "234234567";
                dt.Rows.Add(nRow);

                // Bound to the style current at this moment; assigning a different TableStyle
                // object later does not rebuild this renderer unless table is reset to null.
                this.table = new BrariRen.Windows.Forms.Render.DataTableRenderer(dt, this.tableStyle);
            }
        }

        /// <summary>
        /// Builds the nine presets in display order, each as a new object for this dialog.
        /// </summary>
        private ArrayList GetDefaultTableStyles() {
            ArrayList result = new ArrayList();
            result.Add(this.GetStyleBasic());
            result.Add(this.GetStyleStandard1());
            result.Add(this.GetStyleStandard2());
            result.Add(this.GetStyleStandard3());
            result.Add(this.GetStyleStandard4());
            result.Add(this.GetStyleStandard5());
            result.Add(this.GetStyleHighlight1());
            result.Add(this.GetStyleHighlight2());
            result.Add(this.GetSnapBorder1());
            return result;
        }

        /// <summary>
        /// Preset with two row styles. The first row style has a cell style named "rhs" with one
        /// mapping that links that name to column index 0 counted from the right. The second uses
        /// an italic font, a SteelBlue background and white text, and it carries a cell style named
        /// "lhs" with no mapping. It is the only preset that passes true for both trailing
        /// TableStyle arguments.
        /// </summary>
        TableStyle GetSnapBorder1() {
            string name = "SnapBorders 1";
            RowStyle[] rowStyles = new RowStyle[2];

            rowStyles[0] = new RowStyle(new CellStyle("", new Font("Verdana", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0), Color.FromArgb(220, 220, 220), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0)), new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), new CellStyle[1] { new CellStyle("rhs", new Font("Verdana", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0), Color.FromArgb(220, 220, 220), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, false, 1, 0, 0)) }, new CellStyleMapping[1] { new CellStyleMapping(0, ColumnIndexNumbering.FromRight, "rhs") });
            rowStyles[1] = new RowStyle(new CellStyle("", new Font("Times New Roman", 11.25f, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0), Color.SteelBlue, Color.White, new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, false, 1, 0, 0, Color.LightGray.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0)), new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), new CellStyle[1] { new CellStyle("lhs", new Font("Microsoft Sans Serif", 8.25f), Color.FromArgb(255, 255, 255), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, true, 1, 0, 0)) }, new CellStyleMapping[0] );

            TableStyle style = new TableStyle(name, rowStyles, new ColumnHeader[0] {

            }, new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), true, true);
            return style;
        }

		/// <summary>
		/// The plainest preset: a default TableStyle with only its name set. Because the name is
		/// neither empty nor "(custom)", choosing another preset afterwards applies without a
		/// prompt.
		/// </summary>
		TableStyle GetStyleBasic() {
			string name = "Basic";
			TableStyle tableStyle = new TableStyle();
			tableStyle.Name = name;
			return tableStyle;
		}

		/// <summary>
		/// Two row styles with a bold first row. The first row maps its "lhs" cell style to column
		/// index 0 counted from the left; the second row defines an "lhs" cell style but passes an
		/// empty mapping array.
		/// </summary>
		TableStyle GetStyleStandard1() {
			string name = "Standard 1";
            RowStyle[] rowStyles = new RowStyle[2];

            rowStyles[0] = new RowStyle(new CellStyle("", new Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0), Color.FromArgb(220, 220, 220), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0)), new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), new CellStyle[1] { new CellStyle("lhs", new Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold), Color.FromArgb(220, 220, 220), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, true, 1, 0, 0)) }, new CellStyleMapping[1] { new CellStyleMapping(0, ColumnIndexNumbering.FromLeft, "lhs") });
            rowStyles[1] = new RowStyle(new CellStyle("", new Font("Microsoft Sans Serif", 8.0f), Color.FromArgb(245, 245, 245), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0)), new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), new CellStyle[1] { new CellStyle("lhs", new Font("Microsoft Sans Serif", 8.25f), Color.FromArgb(255, 255, 255), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, true, 1, 0, 0)) }, new CellStyleMapping[0] );

            TableStyle style = new TableStyle(name, rowStyles, new ColumnHeader[0] {

            }, new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), true, false);
			return style;
		}

		/// <summary>
		/// Like Standard 1, except that the first row maps an "rhs" cell style to column index 0
		/// counted from the right, and the second row's border arguments differ.
		/// </summary>
		TableStyle GetStyleStandard2() {
			string name = "Standard 2";
            RowStyle[] rowStyles = new RowStyle[2];

            rowStyles[0] = new RowStyle(new CellStyle("", new Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0), Color.FromArgb(220, 220, 220), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0)), new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), new CellStyle[1] { new CellStyle("rhs", new Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold), Color.FromArgb(220, 220, 220), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, false, 1, 0, 0)) }, new CellStyleMapping[1] { new CellStyleMapping(0, ColumnIndexNumbering.FromRight, "rhs") });
            rowStyles[1] = new RowStyle(new CellStyle("", new Font("Microsoft Sans Serif", 8.0f), Color.FromArgb(245, 245, 245), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, false, 1, 0, 0, Color.LightGray.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0)), new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), new CellStyle[1] { new CellStyle("lhs", new Font("Microsoft Sans Serif", 8.25f), Color.FromArgb(255, 255, 255), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, true, 1, 0, 0)) }, new CellStyleMapping[0] );

            TableStyle style = new TableStyle(name, rowStyles, new ColumnHeader[0] {

            }, new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), true, false);
			return style;
		}

		/// <summary>
		/// Differs from Standard 1 in its border arguments, which use LightGray with 1 in the
		/// argument after the colour where the other presets pass 0.
		/// </summary>
		TableStyle GetStyleStandard3() {
			string name = "Standard 3";
            RowStyle[] rowStyles = new RowStyle[2];

            rowStyles[0] = new RowStyle(new CellStyle("", new Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0), Color.FromArgb(220, 220, 220), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.LightGray.ToArgb(), 1, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0)), new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), new CellStyle[1] { new CellStyle("lhs", new Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold), Color.FromArgb(220, 220, 220), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.LightGray.ToArgb(), 1, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.LightGray.ToArgb(), 1, true, 1, 0, 0)) }, new CellStyleMapping[1] { new CellStyleMapping(0, ColumnIndexNumbering.FromLeft, "lhs") });
            rowStyles[1] = new RowStyle(new CellStyle("", new Font("Microsoft Sans Serif", 8.0f), Color.FromArgb(245, 245, 245), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.LightGray.ToArgb(), 1, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0)), new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), new CellStyle[1] { new CellStyle("lhs", new Font("Microsoft Sans Serif", 8.25f), Color.FromArgb(255, 255, 255), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.LightGray.ToArgb(), 1, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.LightGray.ToArgb(), 1, true, 1, 0, 0)) }, new CellStyleMapping[0] );

            TableStyle style = new TableStyle(name, rowStyles, new ColumnHeader[0] {

            }, new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), true, false);
			return style;
		}

		/// <summary>
		/// Matches Standard 2 except for the first row's default-cell border arguments.
		/// </summary>
		TableStyle GetStyleStandard4() {
			string name = "Standard 4";
            RowStyle[] rowStyles = new RowStyle[2];

            rowStyles[0] = new RowStyle(new CellStyle("", new Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0), Color.FromArgb(220, 220, 220), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0)), new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), new CellStyle[1] { new CellStyle("rhs", new Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold), Color.FromArgb(220, 220, 220), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, false, 1, 0, 0)) }, new CellStyleMapping[1] { new CellStyleMapping(0, ColumnIndexNumbering.FromRight, "rhs") });
            rowStyles[1] = new RowStyle(new CellStyle("", new Font("Microsoft Sans Serif", 8.0f), Color.FromArgb(245, 245, 245), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, false, 1, 0, 0, Color.LightGray.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0)), new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), new CellStyle[1] { new CellStyle("lhs", new Font("Microsoft Sans Serif", 8.25f), Color.FromArgb(255, 255, 255), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, true, 1, 0, 0)) }, new CellStyleMapping[0] );

            TableStyle style = new TableStyle(name, rowStyles, new ColumnHeader[0] {

            }, new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), true, false);
			return style;
		}

		/// <summary>
		/// The first of the three-row-style presets; its third row style has no cell styles or
		/// mappings and a white background, while the first two match Standard 4.
		/// </summary>
		TableStyle GetStyleStandard5() {
			string name = "Standard 5";
            RowStyle[] rowStyles = new RowStyle[3];

            rowStyles[0] = new RowStyle(new CellStyle("", new Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0), Color.FromArgb(220, 220, 220), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0)), new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), new CellStyle[1] { new CellStyle("rhs", new Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold), Color.FromArgb(220, 220, 220), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, false, 1, 0, 0)) }, new CellStyleMapping[1] { new CellStyleMapping(0, ColumnIndexNumbering.FromRight, "rhs") });
            rowStyles[1] = new RowStyle(new CellStyle("", new Font("Microsoft Sans Serif", 8.0f), Color.FromArgb(245, 245, 245), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, false, 1, 0, 0, Color.LightGray.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0)), new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), new CellStyle[1] { new CellStyle("lhs", new Font("Microsoft Sans Serif", 8.25f), Color.FromArgb(255, 255, 255), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, true, 1, 0, 0)) }, new CellStyleMapping[0] );
            rowStyles[2] = new RowStyle(new CellStyle("", new Font("Microsoft Sans Serif", 8.0f), Color.FromArgb(255, 255, 255), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.LightGray.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0)), new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), new CellStyle[0], new CellStyleMapping[0]);

            TableStyle style = new TableStyle(name, rowStyles, new ColumnHeader[0] {

            }, new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), true, false);
			return style;
		}

		/// <summary>
		/// Three row styles, each mapping an "rhs" cell style to column index 0 counted from the
		/// right with a peach-toned background: 255,192,128 in the first row and 255,224,192 in the
		/// other two.
		/// </summary>
		TableStyle GetStyleHighlight1() {
			string name = "Highlight 1";
            RowStyle[] rowStyles = new RowStyle[3];

            rowStyles[0] = new RowStyle(new CellStyle("", new Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0), Color.FromArgb(220, 220, 220), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0)), new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), new CellStyle[1] { new CellStyle("rhs", new Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold), Color.FromArgb(255, 192, 128), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, false, 1, 0, 0)) }, new CellStyleMapping[1] { new CellStyleMapping(0, ColumnIndexNumbering.FromRight, "rhs") });
            rowStyles[1] = new RowStyle(new CellStyle("", new Font("Microsoft Sans Serif", 8.0f), Color.FromArgb(245, 245, 245), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, false, 1, 0, 0, Color.LightGray.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0)), new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), new CellStyle[1] { new CellStyle("rhs", new Font("Microsoft Sans Serif", 8.25f), Color.FromArgb(255, 224, 192), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.LightGray.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0)) }, new CellStyleMapping[1] { new CellStyleMapping(0, ColumnIndexNumbering.FromRight, "rhs") });
            rowStyles[2] = new RowStyle(new CellStyle("", new Font("Microsoft Sans Serif", 8.0f), Color.FromArgb(255, 255, 255), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.LightGray.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0)), new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), new CellStyle[1] { new CellStyle("rhs", new Font("Microsoft Sans Serif", 8.25f), Color.FromArgb(255, 224, 192), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.LightGray.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0)) }, new CellStyleMapping[1] { new CellStyleMapping(0, ColumnIndexNumbering.FromRight, "rhs") });

            TableStyle style = new TableStyle(name, rowStyles, new ColumnHeader[0] {

            }, new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), true, false);
			return style;
		}

		/// <summary>
		/// Three row styles like Highlight 1, but the "rhs" cells use Gray with white text in the
		/// first row and Silver in the others. Their last border group uses a Gray colour with 2 in
		/// place of the 1 used everywhere else.
		/// </summary>
		TableStyle GetStyleHighlight2() {
			string name = "Highlight 2";
            RowStyle[] rowStyles = new RowStyle[3];

            rowStyles[0] = new RowStyle(new CellStyle("", new Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0), Color.FromArgb(220, 220, 220), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0)), new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), new CellStyle[1] { new CellStyle("rhs", new Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold), Color.Gray, Color.White, new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.Gray.ToArgb(), 0, true, 2, 0, 0)) }, new CellStyleMapping[1] { new CellStyleMapping(0, ColumnIndexNumbering.FromRight, "rhs") });
            rowStyles[1] = new RowStyle(new CellStyle("", new Font("Microsoft Sans Serif", 8.0f), Color.FromArgb(245, 245, 245), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.DarkGray.ToArgb(), 0, false, 1, 0, 0, Color.LightGray.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0)), new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), new CellStyle[1] { new CellStyle("rhs", new Font("Microsoft Sans Serif", 8.25f), Color.Silver, Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.LightGray.ToArgb(), 0, true, 1, 0, 0, Color.Gray.ToArgb(), 0, true, 2, 0, 0)) }, new CellStyleMapping[1] { new CellStyleMapping(0, ColumnIndexNumbering.FromRight, "rhs") });
            rowStyles[2] = new RowStyle(new CellStyle("", new Font("Microsoft Sans Serif", 8.0f), Color.FromArgb(255, 255, 255), Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.LightGray.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0)), new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), new CellStyle[1] { new CellStyle("rhs", new Font("Microsoft Sans Serif", 8.25f), Color.Silver, Color.FromArgb(0, 0, 0), new BorderStyle(Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.Black.ToArgb(), 0, false, 1, 0, 0, Color.LightGray.ToArgb(), 0, true, 1, 0, 0, Color.Gray.ToArgb(), 0, true, 2, 0, 0)) }, new CellStyleMapping[1] { new CellStyleMapping(0, ColumnIndexNumbering.FromRight, "rhs") });

            TableStyle style = new TableStyle(name, rowStyles, new ColumnHeader[0] {

            }, new BorderStyle(Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0, Color.Black.ToArgb(), 0, true, 1, 0, 0), true, false);
			return style;
		}
    }
}
