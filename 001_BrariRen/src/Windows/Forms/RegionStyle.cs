/*
 * Holds the appearance settings of a control region: border, fill colours and fill type, font,
 * fore colour, and text alignment, margins, rotation and trimming. An empty back or fore colour or
 * a null font is resolved on read from the owner's parent. The parent's own RegionStyle is used
 * when the parent implements IAmbientRegionStyle, and the parent control's property otherwise. A
 * setter that changes a value invalidates the owner and raises one of three grouped events, for
 * border, fill or text settings. Owner is passed on to the Border and Margins objects, and a
 * primary style also writes its font and fore colour onto the owner.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrariRen.Windows.Forms
{
    [Serializable()]
    [TypeConverter(typeof(Design.RegionStyleConverter))]
    [Category("Appearance")]
    public class RegionStyle : System.ICloneable, IDisposable
    {
        #region Fields
		#region Appearance properties
		private BorderStyle m_border;
		/// <summary>
		/// Color.Empty means the value is inherited from the owner's parent.
		/// </summary>
		private Color m_backColor;
		private Color m_fadeColor;
		private FillType m_fillType;
		/// <summary>
		/// Null means the font is inherited; an explicitly set font is disposed by Dispose.
		/// </summary>
		private Font m_font;
        /// <summary>
        /// Color.Empty means the value is inherited from the owner's parent.
        /// </summary>
        private Color m_foreColor;
		private ContentAlignment m_textAlignment;
		private Margins margins;
		private float m_textRotation;
		private StringTrimming m_textTrimming;
		#endregion
		/// <summary>
		/// Not serialized, so a deserialized style has no owner until Owner is set again.
		/// </summary>
		[NonSerialized()]
        private Control m_owner;
        /// <summary>
        /// When true, font and fore colour changes are also copied onto the owner control.
        /// </summary>
        private bool m_primaryStyle;
        #endregion
        #region Constructors/destructor/copy method
        /// <summary>
        /// Starts with no border, inherited colours, a white fade colour, no fill, centred text,
        /// empty margins and ellipsis trimming; rotation is 0 and the font is null.
        /// </summary>
        public RegionStyle()
        {
            m_border = BorderStyle.BorderNone();
            m_backColor = Color.Empty;
            m_fadeColor = Color.White;
            m_fillType = FillType.None;
            m_foreColor = Color.Empty;
            m_textAlignment = ContentAlignment.MiddleCenter;
            margins = new Margins();
            m_textTrimming = StringTrimming.EllipsisCharacter;
        }

        /// <summary>
        /// Owner is assigned first so the setters that follow can invalidate it. The colours and
        /// font are copied only when set explicitly, so the copy keeps inheriting instead of
        /// freezing the values read now. FillType is copied after BackColor because setting a back
        /// colour can switch a None fill to Solid; the later assignment restores the source's fill
        /// type. Font, border and margins are cloned rather than shared.
        /// </summary>
        public object Clone()
        {
            RegionStyle style = new RegionStyle();
            style.Owner = m_owner;
            if (ShouldSerializeBackColor())
            {
                style.BackColor = m_backColor;
            }
            style.Border = m_border.Clone() as BorderStyle;
            style.FadeColor = m_fadeColor;
            style.FillType = this.FillType;
            if (ShouldSerializeFont())
            {
                style.Font = m_font.Clone() as Font;
            }
            style.TextAlignment = m_textAlignment;
            if (this.ShouldSerializeForeColor())
            {
                style.ForeColor = m_foreColor;
            }
            style.TextRotation = m_textRotation;
            style.Margins = ((ICloneable)margins).Clone() as Margins;
            style.TextTrimming = m_textTrimming;
            return style;
        }
        #endregion
		#region Public properties (Appearance) ---------------------------------
		[DefaultValue(StringTrimming.EllipsisCharacter)]
		public StringTrimming TextTrimming
		{
			get
			{
				return m_textTrimming;
			}
			set
			{
				// An unchanged value returns at once, with no validation and no event.
				if (m_textTrimming != value)
				{
					// Rejects values that are not defined members, such as an out-of-range integer
					// cast to the enum.
					if (!Enum.IsDefined(typeof(StringTrimming), value))
					{
						throw new InvalidEnumArgumentException("value", (int)value, typeof(StringTrimming));
					}
					
					m_textTrimming = value;
					OnTextTrimmingChanged(EventArgs.Empty);
				}
			}
		}
		[DefaultValue(0.0f)]
		public float TextRotation {
			get {
				return m_textRotation;
			}
			// Unlike the other setters, this raises the change event and invalidates the owner
			// even when the value is unchanged.
			set {
				m_textRotation = value;
				OnTextRotationChanged(EventArgs.Empty);
			}
		}
		
		[RefreshProperties(RefreshProperties.All)]
		public Margins Margins {
			get {
				return margins;
			}
			// An equal value keeps the current object; a different one is adopted and given this
			// style's owner.
			set {
				if (!margins.Equals(value)) {
					margins = value;
					margins.Owner = m_owner;
					OnMarginsChanged(EventArgs.Empty);
				}
			}
		}
		
		[AmbientValue(typeof(Font), "")]
		public Font Font
		{
			get
			{
				// Lookup order: the explicit font, then the parent's ambient RegionStyle font,
				// then the parent's Font. With no owner or no parent, an unset font reads as null.
				if ((m_font == null) && (m_owner != null) && (m_owner.Parent != null))
				{
					IAmbientRegionStyle ambienter = m_owner.Parent as IAmbientRegionStyle;
					if (ambienter != null) {
						return ambienter.RegionStyle.Font;
					}
					
					return m_owner.Parent.Font;
				}
				
				return m_font;
			}
			set
			{
				if (value != m_font)
				{
					m_font = value;
					
					// A primary style mirrors its font onto the owner control.
					if (m_primaryStyle && (m_owner != null))
					{
						m_owner.Font = m_font;
					}

					OnFontChanged(EventArgs.Empty);
				}
			}
		}
		
		
		[DefaultValue(ContentAlignment.MiddleCenter)]
		public ContentAlignment TextAlignment
		{
			get
			{
				return m_textAlignment;
			}
			set
			{
				if (m_textAlignment != value)
				{
					if (!Enum.IsDefined(typeof(ContentAlignment), value))
					{
						throw new InvalidEnumArgumentException("value", (int)value, typeof(ContentAlignment));
					}
					
					m_textAlignment = value;
					OnTextAlignmentChanged(EventArgs.Empty);
				}
			}
		}
		[AmbientValue(typeof(Color), "")]
		public Color ForeColor {
			get {
				// Uses the same lookup order as Font: the explicit colour, then the parent's
				// ambient RegionStyle, then the parent control.
				if ((m_foreColor == Color.Empty) && (m_owner != null) && (m_owner.Parent != null))
				{
					IAmbientRegionStyle ambienter = m_owner.Parent as IAmbientRegionStyle;
					if (ambienter != null) {
						return ambienter.RegionStyle.ForeColor;
					}
					
					return m_owner.Parent.ForeColor;
				}
				
				return m_foreColor;
			}
			set {
				if (value != m_foreColor)
				{
					m_foreColor = value;
					if (m_primaryStyle && (m_owner != null))
					{
						m_owner.ForeColor = m_foreColor;
					}
					
					OnForeColorChanged(EventArgs.Empty);
				}
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		public BorderStyle Border {
			get {
				return m_border;
			}
			set {
				if (value != m_border) {
					// Adopts the given object and points it at this style's owner.
					m_border = value;
					m_border.Owner = m_owner;
					OnBorderChanged(EventArgs.Empty);
				}
			}
		}

		
		[RefreshProperties(RefreshProperties.All)]
		[AmbientValue(typeof(Color), "")]
		public Color BackColor {
			get {
				if ((m_backColor == Color.Empty) && (m_owner != null) && (m_owner.Parent != null))
				{
					IAmbientRegionStyle ambienter = m_owner.Parent as IAmbientRegionStyle;
					if (ambienter != null) {
						return ambienter.RegionStyle.BackColor;
					}
					
					return m_owner.Parent.BackColor;
				}
				
				return m_backColor;
			}
			set {
				// Unlike ForeColor, this is not copied onto the owner for a primary style; a
				// non-empty colour can also switch the fill to Solid through OnBackColorChanged.
				if (value != m_backColor) {
					m_backColor = value;
					OnBackColorChanged(EventArgs.Empty);
                }
			}
        }
		public Color FadeColor {
			get {
				return m_fadeColor;
			}
			set {
				if (value != m_fadeColor) {
					m_fadeColor = value;
					OnFadeColorChanged(EventArgs.Empty);
				}
			}
		}
		[DefaultValue(FillType.None)]
		public FillType FillType {
			get {
				return m_fillType;
			}
			set {
				if (m_fillType != value) {
					if (!Enum.IsDefined(typeof(FillType), value)){
						throw new InvalidEnumArgumentException("value", (int)value, typeof(FillType));
					}

					m_fillType = value;
					OnFillTypeChanged(EventArgs.Empty);
				}
			}
		}
                
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DefaultValue(null)]
        public Control Owner
        {
            get
            {
                return m_owner;
            }
            set
            {
                // Passes the owner on to the current border and margins; a later Border or Margins
                // assignment does the same for the new object.
                m_owner = value;
                m_border.Owner = m_owner;
                margins.Owner = m_owner;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DefaultValue(false)]
        public bool IsPrimaryStyle
        {
            get
            {
                return (m_primaryStyle);
            }
            set
            {
                // Whether set to true or false, when an owner exists the stored font and fore
                // colour fields are copied onto it if they differ. These are the fields as stored,
                // which may be a null font or Color.Empty, not the inherited values.
                m_primaryStyle = value;
                
                if (m_owner != null)
                {
                    if (!(m_owner.Font.Equals(m_font)))
                    {
                        m_owner.Font = m_font;
                    }

                    if (!(m_owner.ForeColor.Equals(m_foreColor)))
                    {
                        m_owner.ForeColor = m_foreColor;
                    }
                }
            }
        }
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false)]
		public StringFormat StringFormat
		{
			get
			{
				// Each read builds a new StringFormat from GenericDefault, with RegionPainter
				// mapping the alignment and the trimming applied; the caller owns the object and
				// should dispose it.
				StringFormat stringFormat = new StringFormat(StringFormat.GenericDefault);

				RegionPainter.ApplyContentAlignmentToStringFormat(TextAlignment, stringFormat);
				stringFormat.Trimming = TextTrimming;

				return (stringFormat);
			}
		}
        #endregion
		#region Public events

        /// <summary>
        /// Raised after the border changes.
        /// </summary>
        public event EventHandler BorderSettingChanged;
        /// <summary>
        /// Raised after the back colour, fade colour or fill type changes.
        /// </summary>
        public event EventHandler FillSettingChanged;
		/// <summary>
		/// Raised after the font, fore colour, alignment, margins, rotation or trimming changes.
		/// </summary>
		public event EventHandler TextSettingChanged;
		#endregion
        #region Internal/protected event-invokers 
		/// <summary>
		/// Repaints the owner; with no owner nothing happens.
		/// </summary>
		private void BaseValueChanged()
		{
			if (m_owner != null)
			{
                m_owner.Invalidate();
			}
		}
		

		protected virtual void OnForeColorChanged(EventArgs e) {
			BaseValueChanged();
			if (TextSettingChanged != null) {
				TextSettingChanged(this, e);
			}
		}
		protected virtual void OnFontChanged(EventArgs e) {
            BaseValueChanged();
            if (TextSettingChanged != null) {
				TextSettingChanged(this, e);
			}
		}
		
		protected virtual void OnTextAlignmentChanged(EventArgs e) {
            BaseValueChanged();
            if (TextSettingChanged != null) {
				TextSettingChanged(this, e);
			}
		}
        protected virtual void OnBorderChanged(EventArgs e) {
            BaseValueChanged();
			if (BorderSettingChanged != null) {
				BorderSettingChanged(this, e);
			}
		}
		protected virtual void OnBackColorChanged(EventArgs e) {
            // A style with FillType None that is given BackColor Red becomes Solid.
            // FillSettingChanged is then raised twice, once through the FillType setter and once
            // here. Setting the colour back to Color.Empty leaves the fill type unchanged.
            if ((m_backColor != Color.Empty) && (this.FillType == FillType.None))
            {
                this.FillType = FillType.Solid;
            }
            BaseValueChanged();

			if (FillSettingChanged != null) {
				FillSettingChanged(this, e);
			}
		}
        protected virtual void OnFadeColorChanged(EventArgs e) {
            BaseValueChanged();
			if (FillSettingChanged != null) {
				FillSettingChanged(this, e);
			}
		}
        protected virtual void OnFillTypeChanged(EventArgs e) {
            BaseValueChanged();
			if (FillSettingChanged != null) {
				FillSettingChanged(this, e);
			}
		}
		


		protected virtual void OnMarginsChanged(EventArgs e) {
			BaseValueChanged();
			if (TextSettingChanged != null) {
				TextSettingChanged(this, e);
			}
		}
		

		protected virtual void OnTextRotationChanged(EventArgs e) {
			BaseValueChanged();
			if (TextSettingChanged != null) {
				TextSettingChanged(this, e);
			}
		}
		

		protected virtual void OnTextTrimmingChanged(EventArgs e) {
			BaseValueChanged();
			if (TextSettingChanged != null) {
				TextSettingChanged(this, e);
			}
		}
        #endregion
        #region Public methods
        /// <summary>
        /// The component model finds ShouldSerialize and Reset methods by name, so only explicitly
        /// set values are persisted and inherited ones are not.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual bool ShouldSerializeBackColor()
        {
            return (!(m_backColor.IsEmpty));
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual bool ShouldSerializeFont()
        {
            return !(m_font == null);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual bool ShouldSerializeForeColor()
        {
            return !(m_foreColor.IsEmpty);
        }

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual bool ShouldSerializeMargins() {
			// Margins are persisted unless they equal MarginsNone.
			return !(margins.Equals(Margins.MarginsNone()));
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public virtual void ResetMargins() {
			// Goes through the setter, so the new object gets the owner and the change event is
			// raised.
			this.Margins = Margins.MarginsNone();
		}

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual bool ShouldSerializeBorder()
        {
            // The border is persisted unless it equals BorderNone.
            return (!(m_border.Equals(BorderStyle.BorderNone())));
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public virtual void ResetBorder()
        {
            this.Border = BorderStyle.BorderNone();
        }

        #endregion

        /// <summary>
        /// Disposes only an explicitly set font; afterwards Font falls back to the inherited
        /// lookup.
        /// </summary>
        public void Dispose()
        {
            if (null != m_font)
            {
                m_font.Dispose();
                m_font = null;
            }
        }
    }
}
