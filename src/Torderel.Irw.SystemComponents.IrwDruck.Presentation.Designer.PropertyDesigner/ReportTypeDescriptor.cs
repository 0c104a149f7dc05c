/*
 * Gives a property grid a fixed set of property descriptors for each type of report element
 * (ReportBase), so that edits in the grid read and write values in the report model. Create looks
 * up the element's runtime type in g_Maps and wraps the element in a ReportTypeDescriptor. For a
 * Report it wraps the first section's Page instead. GetProperties returns the mapped descriptors,
 * and GetPropertyOwner hands each of them the wrapped object. ReportPropertyDescriptor walks a
 * path of property names from that object; when it carries a nested ReportTypeDescriptor, it
 * returns a fresh wrapper around the resolved object, which is how the border groups expand into
 * general, left, right, top and bottom entries. ReportManyPropertyDescriptor instead selects many
 * descendant XML elements by XPath and reads or writes one property on all of them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Security.Permissions;
using System.Xml.Linq;
using System.Xml.XPath;

using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer.PropertyDesigner
{
	/// <summary>
	/// Class: ReportTypeDescriptor
	/// </summary>
	public class ReportTypeDescriptor : ICustomTypeDescriptor
	{
		/// <summary>
		/// The report object whose properties are shown. GetPropertyOwner returns it for every
		/// descriptor, so each descriptor receives it as the component in GetValue and SetValue.
		/// For a nested border group it is the element's Style, not the element itself.
		/// </summary>
		private ReportBase m_Value;

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public ReportBase Value
		{
			get { return this.m_Value; }
			set { this.m_Value = value; }
		}

		/// <summary>
		/// Descriptors returned by GetProperties. Each instance owns its own collection, but the
		/// descriptor objects inside it are the shared static instances.
		/// </summary>
		private PropertyDescriptorCollection m_PDC;

		/// <summary>
		/// Converter for this descriptor when it appears as a value in the grid. Only the three
		/// static border groups set one.
		/// </summary>
		private TypeConverter m_Converter;

		#region Property Descriptors

		/// <summary>
		/// Copies each descriptor into a new collection. The converter stays null here; the static
		/// border groups set it afterwards through the Converter property in their object
		/// initializers, so the setter can hand the finished collection to the converter.
		/// </summary>
		private ReportTypeDescriptor(IEnumerable<PropertyDescriptor> pdcs, ReportBase value = null)
		{
			this.m_PDC = new PropertyDescriptorCollection(new PropertyDescriptor[] { });
			foreach (PropertyDescriptor pdc in pdcs)
			{
				this.m_PDC.Add(pdc);
			}
			this.m_Value = value;
		}

		/// <summary>
		/// Creates a wrapper around value that reuses the parent's descriptors and converter;
		/// ReportPropertyDescriptor.GetValue calls this for nested groups. The converter field is
		/// assigned directly, bypassing the Converter setter, so the shared ReportBorderConverter's
		/// Props keeps referring to the parent's collection, which holds the same descriptor
		/// objects.
		/// </summary>
		private ReportTypeDescriptor(ReportTypeDescriptor parent, ReportBase value = null)
		{
			this.m_Converter = parent.m_Converter;
			this.m_PDC = new PropertyDescriptorCollection(new PropertyDescriptor[] { });
			foreach (PropertyDescriptor pdc in parent.m_PDC)
			{
				this.m_PDC.Add(pdc);
			}
			this.m_Value = value;
		}

		/// <summary>
		/// Returns null when rb is null or its type has no entry. The lookup uses the exact runtime
		/// type, so a subclass of a mapped type is not matched. With a Selector, the wrapped value
		/// is the selector's result: for a Report it is FirstSection().Page, and all Report
		/// descriptors then read and write on that Page.
		/// </summary>
		internal static ReportTypeDescriptor Create(ReportBase rb)
		{
			MapEntry me;
			if (rb != null && g_Maps.TryGetValue(rb.GetType(), out me))
			{
				return new ReportTypeDescriptor(me.PDCS, me.Selector != null ? me.Selector(rb) : rb);
			}
			else
			{
				return null;
			}
		}

		#region ICustomTypeDescriptor

		/// <summary>
		/// No attributes are reported at the object level; categories, editors and converters are
		/// attached per descriptor instead.
		/// </summary>
		public AttributeCollection GetAttributes()
		{
			return new AttributeCollection(new Attribute[] { });
		}

		/// <summary>
		/// Name shown for the object. With a border converter it is "Border" plus the converter's
		/// PropertyName, e.g. "BorderWidth" for the width group. Otherwise it is the runtime type
		/// name of the wrapped value, and "xx" when there is no value.
		/// </summary>
		public string GetClassName()
		{
			ReportBorderConverter conv = this.m_Converter as ReportBorderConverter;
			if (conv != null)
			{
				return "Border" + conv.PropertyName;
			}
			if (this.m_Value != null)
			{
				return this.m_Value.GetType().Name;
			}
			return "xx";
		}

		/// <summary>
		/// Same text as GetClassName, so both follow the converter-then-value rule.
		/// </summary>
		public string GetComponentName()
		{
			return this.GetClassName();
		}

		public TypeConverter GetConverter()
		{
			return this.Converter;
		}

		/// <summary>
		/// Setting a ReportBorderConverter also gives it this instance's descriptor collection
		/// through Props, so the converter can reach the five border sub-properties. Any other
		/// converter is only stored.
		/// </summary>
		internal TypeConverter Converter
		{
			get
			{
				return this.m_Converter;
			}
			set
			{
				this.m_Converter = value;
				ReportBorderConverter conv = this.m_Converter as ReportBorderConverter;
				if (conv != null)
				{
					conv.Props = this.m_PDC;
				}
			}
		}

		public EventDescriptor GetDefaultEvent()
		{
			return null;
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return null;
		}

		/// <summary>
		/// No editor for the object as a whole; editors come from the EditorAttribute on each
		/// descriptor.
		/// </summary>
		public object GetEditor(Type editorBaseType)
		{
			return null;
		}

		/// <summary>
		/// Passing null yields an empty collection, so no events are exposed whatever the filter.
		/// </summary>
		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return new EventDescriptorCollection(null);
		}

		public EventDescriptorCollection GetEvents()
		{
			return this.GetEvents(null);
		}

		/// <summary>
		/// The attribute filter is ignored. The same collection instance is returned on every call,
		/// so anything a caller changes in it is visible through later calls.
		/// </summary>
		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			return this.m_PDC;
		}

		public PropertyDescriptorCollection GetProperties()
		{
			return this.GetProperties(null);
		}

		/// <summary>
		/// Every descriptor gets the wrapped value as its owner, whatever pd is. For a nested
		/// border group that value is a Style, so paths such as LeftBorder/Width start from the
		/// Style.
		/// </summary>
		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this.m_Value;
		}

		#endregion

		#region Property gesamte Rahmeneigenschaften

		/// <summary>
		/// Width group: five RDLSize descriptors, one for the general Border and one for each side.
		/// Each path is resolved from the wrapped Style; e.g. {"LeftBorder","Width"} reads
		/// Style.LeftBorder.Width and gets the name "PropertyLeftBorderWidth". Converter is set in
		/// the initializer after the descriptors exist, so the converter receives this collection
		/// through the setter.
		/// </summary>
		private static ReportTypeDescriptor g_ReportRahmenbreiteProp =
			new ReportTypeDescriptor(new PropertyDescriptor[]
			{
				new ReportPropertyDescriptor(new string[] { "Border", "Width" }, typeof(RDLSize), new Attribute[]
				{
					new DisplayNameAttribute("Allgemein"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new DescriptionAttribute("Hier wird hinterlegt, welche Rahmenbreite grundsätzlich für das Element genutzt werden soll.")
				}),
				new ReportPropertyDescriptor(new string[] { "LeftBorder", "Width" }, typeof(RDLSize), new Attribute[]
				{
					new DisplayNameAttribute("Links"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new DescriptionAttribute("Hier wird eine Breite für den linken Rand gewählt. Diese Einstellung überlagert eine evtl. hinterlegte allgemeine Rahmenbreite.")
				}),
				new ReportPropertyDescriptor(new string[] { "RightBorder", "Width" }, typeof(RDLSize), new Attribute[]
				{
					new DisplayNameAttribute("Rechts"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new DescriptionAttribute("Hier wird eine Breite für den rechten Rand gewählt. Diese Einstellung überlagert eine evtl. hinterlegte allgemeine Rahmenbreite.")
				}),
				new ReportPropertyDescriptor(new string[] { "TopBorder", "Width" }, typeof(RDLSize), new Attribute[]
				{
					new DisplayNameAttribute("Oben"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new DescriptionAttribute("Hier wird eine Breite für den oberen Rand gewählt. Diese Einstellung überlagert eine evtl. hinterlegte allgemeine Rahmenbreite.")
				}),
				new ReportPropertyDescriptor(new string[] { "BottomBorder", "Width" }, typeof(RDLSize), new Attribute[]
				{
					new DisplayNameAttribute("Unten"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new DescriptionAttribute("Hier wird eine Breite für den unteren Rand gewählt. Diese Einstellung überlagert eine evtl. hinterlegte allgemeine Rahmenbreite.")
				})
			})
			{
				Converter = new ReportBorderConverter { PropertyName = "Width" }
			};

		/// <summary>
		/// Style group: the same five paths, ending in "Style". Each is typed with a side's
		/// StyleEnum; the general and left entries both use LeftBorder.StyleEnum. All five are
		/// edited with RDLLineStyleEditor.
		/// </summary>
		private static ReportTypeDescriptor g_ReportRahmenstilProp =
			new ReportTypeDescriptor(new PropertyDescriptor[]
			{
				new ReportPropertyDescriptor(new string[] { "Border", "Style" }, typeof(LeftBorder.StyleEnum), new Attribute[]
				{
					new DisplayNameAttribute("Allgemein"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new EditorAttribute(typeof(RDLLineStyleEditor), typeof(UITypeEditor)),
					new DescriptionAttribute("Zeigt die aktuell für den Elementrahmen hinterlegten Rahmenstile an.")
				}),
				new ReportPropertyDescriptor(new string[] { "LeftBorder", "Style" }, typeof(LeftBorder.StyleEnum), new Attribute[]
				{
					new DisplayNameAttribute("Links"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new EditorAttribute(typeof(RDLLineStyleEditor), typeof(UITypeEditor)),
					new DescriptionAttribute("Hier wird ein Rahmenstil für den linken Rand gewählt. Diese Einstellung überlagert einen evtl. hinterlegten allgemeinen Rahmenstil.")
				}),
				new ReportPropertyDescriptor(new string[] { "RightBorder", "Style" }, typeof(RightBorder.StyleEnum), new Attribute[]
				{
					new DisplayNameAttribute("Rechts"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new EditorAttribute(typeof(RDLLineStyleEditor), typeof(UITypeEditor)),
					new DescriptionAttribute("Hier wird ein Rahmenstil für den rechten Rand gewählt. Diese Einstellung überlagert einen evtl. hinterlegten allgemeinen Rahmenstil.")
				}),
				new ReportPropertyDescriptor(new string[] { "TopBorder", "Style" }, typeof(TopBorder.StyleEnum), new Attribute[]
				{
					new DisplayNameAttribute("Oben"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new EditorAttribute(typeof(RDLLineStyleEditor), typeof(UITypeEditor)),
					new DescriptionAttribute("Hier wird ein Rahmenstil für den oberen Rand gewählt. Diese Einstellung überlagert einen evtl. hinterlegten allgemeinen Rahmenstil.")
				}),
				new ReportPropertyDescriptor(new string[] { "BottomBorder", "Style" }, typeof(BottomBorder.StyleEnum), new Attribute[]
				{
					new DisplayNameAttribute("Unten"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new EditorAttribute(typeof(RDLLineStyleEditor), typeof(UITypeEditor)),
					new DescriptionAttribute("Hier wird ein Rahmenstil für den unteren Rand gewählt. Diese Einstellung überlagert einen evtl. hinterlegten allgemeinen Rahmenstil.")
				})
			})
			{
				Converter = new ReportBorderConverter { PropertyName = "Style" }
			};

		/// <summary>
		/// Color group: the same five paths, ending in "Color", typed RDLColor with a color editor
		/// and PGRDLColorConverter. When a segment along the path is missing,
		/// ReportPropertyDescriptor.GetValue returns a new RDLColor instead of null.
		/// </summary>
		private static ReportTypeDescriptor g_ReportRahmenFarbeProp =
			new ReportTypeDescriptor(new PropertyDescriptor[]
			{
				new ReportPropertyDescriptor(new string[] { "Border", "Color" }, typeof(RDLColor), new Attribute[]
				{
					new DisplayNameAttribute("Allgemein"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new EditorAttribute(typeof(RDLColorEditor), typeof(UITypeEditor)),
					new DescriptionAttribute("Hier wird hinterlegt, welche Farbe grundsätzlich für den Rahmen genutzt werden soll. "),
					new TypeConverterAttribute(typeof(PGRDLColorConverter))
				}),
				new ReportPropertyDescriptor(new string[] { "LeftBorder", "Color" }, typeof(RDLColor), new Attribute[]
				{
					new DisplayNameAttribute("Links"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new EditorAttribute(typeof(RDLColorEditor), typeof(UITypeEditor)),
					new DescriptionAttribute("Hier wird eine Farbe für den linken Rand des Elements gewählt. Diese Einstellung überlagert eine evtl. hinterlegte allgemeine Rahmenfarbe."),
					new TypeConverterAttribute(typeof(PGRDLColorConverter))
				}),
				new ReportPropertyDescriptor(new string[] { "RightBorder", "Color" }, typeof(RDLColor), new Attribute[]
				{
					new DisplayNameAttribute("Rechts"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new EditorAttribute(typeof(RDLColorEditor), typeof(UITypeEditor)),
					new DescriptionAttribute("Hier wird eine Farbe für den rechten Rand des Elements gewählt. Diese Einstellung überlagert eine evtl. hinterlegte allgemeine Rahmenfarbe."),
					new TypeConverterAttribute(typeof(PGRDLColorConverter))
				}),
				new ReportPropertyDescriptor(new string[] { "TopBorder", "Color" }, typeof(RDLColor), new Attribute[]
				{
					new DisplayNameAttribute("Oben"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new EditorAttribute(typeof(RDLColorEditor), typeof(UITypeEditor)),
					new DescriptionAttribute("Hier wird eine Farbe für den oberen Rand des Elements gewählt. Diese Einstellung überlagert eine evtl. hinterlegte allgemeine Rahmenfarbe."),
					new TypeConverterAttribute(typeof(PGRDLColorConverter))
				}),
				new ReportPropertyDescriptor(new string[] { "BottomBorder", "Color" }, typeof(RDLColor), new Attribute[]
				{
					new DisplayNameAttribute("Unten"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new EditorAttribute(typeof(RDLColorEditor), typeof(UITypeEditor)),
					new TypeConverterAttribute(typeof(PGRDLColorConverter)),
					new DescriptionAttribute("Hier wird eine Farbe für den unteren Rand des Elements gewählt. Diese Einstellung überlagert eine evtl. hinterlegte allgemeine Rahmenfarbe.")
				})
			})
			{
				Converter = new ReportBorderConverter { PropertyName = "Color" }
			};

		#endregion

		#region Property Frame

		/// <summary>
		/// Frame category. Each entry has the path {"Style"} and a nested group, so GetValue
		/// resolves the element's Style and returns a new ReportTypeDescriptor wrapping it,
		/// carrying the group's converter. All three entries are therefore named "PropertyStyle"
		/// and differ only in their display names. The groups must be declared above this field:
		/// static fields initialize in textual order, and they would still be null here otherwise.
		/// </summary>
		private static readonly IEnumerable<PropertyDescriptor> g_ReportFrameProps =
			new PropertyDescriptor[]
			{
				new ReportPropertyDescriptor(new string[] { "Style" }, g_ReportRahmenstilProp, new Attribute[]
				{
					new DisplayNameAttribute("Rahmenstil"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new CategoryAttribute("Rahmen"),
					new DescriptionAttribute("Zeigt die aktuell für den Elementrahmen hinterlegten Rahmenstile an.")
				}),
				new ReportPropertyDescriptor(new string[] { "Style" }, g_ReportRahmenFarbeProp, new Attribute[]
				{
					new DisplayNameAttribute("Rahmenfarbe"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new CategoryAttribute("Rahmen"),
					new DescriptionAttribute("Zeigt die aktuell für den Elementrahmen hinterlegten Farben. Wirkt nur bei gewähltem Rahmenstil.")
				}),
				new ReportPropertyDescriptor(new string[] { "Style" }, g_ReportRahmenbreiteProp, new Attribute[]
				{
					new DisplayNameAttribute("Rahmenbreite"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new CategoryAttribute("Rahmen"),
					new DescriptionAttribute("Zeigt die aktuell für den Elementrahmen hinterlegten Rahmenbreiten an. Wirkt nur bei gewähltem Rahmenstil.")
				})
			};

		#endregion

		#region Property Background

		/// <summary>
		/// Background category: the color and the image are both resolved under the element's
		/// Style.
		/// </summary>
		private static readonly IEnumerable<PropertyDescriptor> g_ReportBackgroundProps =
			new PropertyDescriptor[]
			{
				new ReportPropertyDescriptor(new string[] { "Style", "BackgroundColor" }, typeof(RDLColor), new Attribute[]
				{
					new DisplayNameAttribute("Hintergrundfarbe"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new CategoryAttribute("Hintergrund"),
					new EditorAttribute(typeof(RDLColorEditor), typeof(UITypeEditor)),
					new DescriptionAttribute("Hintergrundfarbe für das Element über eine Farbauswahl oder Eingabe der Farbbezeichnung (z.B. Rot) oder des RGB-Wertes."),
					new TypeConverterAttribute(typeof(PGRDLColorConverter))
				}),
				new ReportPropertyDescriptor(new string[] { "Style", "BackgroundImage" }, typeof(BackgroundImage), new Attribute[]
				{
					new DisplayNameAttribute("Bild"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new CategoryAttribute("Hintergrund"),
					new EditorAttribute(typeof(ReportImageEditor), typeof(UITypeEditor)),
					new DescriptionAttribute("Zur Verwendung eines Bildes für den Hintergrund des Elements."),
					new TypeConverterAttribute(typeof(ReportImageConverter))
				})
			};

		#endregion

		#region Property Padding

		/// <summary>
		/// Padding category: four RDLSize values under Style, one per side.
		/// </summary>
		private static readonly IEnumerable<PropertyDescriptor> g_ReportPaddingProps =
			new PropertyDescriptor[]
			{
				new ReportPropertyDescriptor(new string[] { "Style", "PaddingLeft" }, typeof(RDLSize), new Attribute[]
				{
					new DisplayNameAttribute("Links"),
					new CategoryAttribute("Abstand"),
					new DescriptionAttribute("Abstand zwischen Elementrand links und Elementinhalt"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always)
				}),
				new ReportPropertyDescriptor(new string[] { "Style", "PaddingRight" }, typeof(RDLSize), new Attribute[]
				{
					new DisplayNameAttribute("Rechts"),
					new CategoryAttribute("Abstand"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new DescriptionAttribute("Abstand zwischen Elementrand rechts und Elementinhalt")
				}),
				new ReportPropertyDescriptor(new string[] { "Style", "PaddingTop" }, typeof(RDLSize), new Attribute[]
				{
					new DisplayNameAttribute("Oben"),
					new CategoryAttribute("Abstand"),
					new DescriptionAttribute("Abstand zwischen Elementrand oben und Elementinhalt"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always)
				}),
				new ReportPropertyDescriptor(new string[] { "Style", "PaddingBottom" }, typeof(RDLSize), new Attribute[]
				{
					new DisplayNameAttribute("Unten"),
					new CategoryAttribute("Abstand"),
					new DescriptionAttribute("Abstand zwischen Elementrand unten und Elementinhalt"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always)
				})
			};

		#endregion

		#region Property Element

		/// <summary>
		/// Background plus frame, used by Body, PageHeader, PageFooter, Report, Rectangle, Textbox
		/// and Tablix. Concat is lazy but needs both sources to be non-null when this line runs, so
		/// this field must stay after the lists it combines.
		/// </summary>
		private static readonly IEnumerable<PropertyDescriptor> g_ReportElementProps =
			g_ReportBackgroundProps.Concat(g_ReportFrameProps);

		#endregion

		#region Property Size

		/// <summary>
		/// Position category: Left, Width, Top and Height are read directly from the element, each
		/// with RDLSizeConverter.
		/// </summary>
		private static readonly IEnumerable<PropertyDescriptor> g_ReportSizeProps =
			new PropertyDescriptor[]
			{
				new ReportPropertyDescriptor(new string[] { "Left" }, typeof(RDLSize), new Attribute[]
				{
					new DisplayNameAttribute("Links"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new CategoryAttribute("Position"),
					new DescriptionAttribute("Abstand des Elements zum linken Berichtsrand."),
					new TypeConverterAttribute(typeof(RDLSizeConverter))
				}),
				new ReportPropertyDescriptor(new string[] { "Width" }, typeof(RDLSize), new Attribute[]
				{
					new DisplayNameAttribute("Breite"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new CategoryAttribute("Position"),
					new DescriptionAttribute("Abstand zwischen dem rechten und linken Rand des Elements."),
					new TypeConverterAttribute(typeof(RDLSizeConverter))
				}),
				new ReportPropertyDescriptor(new string[] { "Top" }, typeof(RDLSize), new Attribute[]
				{
					new DisplayNameAttribute("Oben"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new CategoryAttribute("Position"),
					new DescriptionAttribute("Abstand des Elements zum oberen Rand des Berichts."),
					new TypeConverterAttribute(typeof(RDLSizeConverter))
				}),
				new ReportPropertyDescriptor(new string[] { "Height" }, typeof(RDLSize), new Attribute[]
				{
					new DisplayNameAttribute("Höhe"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new CategoryAttribute("Position"),
					new DescriptionAttribute("Abstand zwischen dem unteren und oberen Rand des Elements."),
					new TypeConverterAttribute(typeof(RDLSizeConverter))
				})
			};

		#endregion

		#region Property Body

		/// <summary>
		/// Body gets only background and frame; the empty array just starts the chain.
		/// </summary>
		private static readonly IEnumerable<PropertyDescriptor> g_BodyProps =
			new PropertyDescriptor[] { }.Concat(g_ReportElementProps);

		#endregion

		#region Property Report

		/// <summary>
		/// Header and footer: a height followed by background and frame. PageHeader and PageFooter
		/// share this one list.
		/// </summary>
		private static IEnumerable<PropertyDescriptor> g_ReportSectionProps =
			new PropertyDescriptor[]
			{
				new ReportPropertyDescriptor(new string[] { "Height" }, typeof(RDLSize), new Attribute[]
				{
					new DisplayNameAttribute("Höhe"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new CategoryAttribute("Position"),
					new DescriptionAttribute("Höhe des Kopf-/Fußbereichs"),
					new TypeConverterAttribute(typeof(RDLSizeConverter))
				})
			}
			.Concat(g_ReportElementProps);

		/// <summary>
		/// The empty path makes GetValue skip the walk and call GetProperty("", typeof(Page)) on
		/// the wrapped value, which Create sets to the first section's Page. SetValue with an empty
		/// path calls SetProperty with the descriptor's name, "Property".
		/// </summary>
		private static readonly IEnumerable<PropertyDescriptor> g_ReportProps =
			new PropertyDescriptor[]
			{
				new ReportPropertyDescriptor(new string[] { }, typeof(Page), new Attribute[]
				{
					new DisplayNameAttribute("Seite"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new CategoryAttribute("Seite"),
					new DescriptionAttribute("Zeigt die Seiteneinstellungen. Über einen Dialog können Papierformat, Ausrichtung und Seitenränder eingestellt werden."),
					new EditorAttribute(typeof(ReportPageEditor), typeof(UITypeEditor)),
					new TypeConverterAttribute(typeof(ReportPageConverter))
				})
			}
			.Concat(g_ReportElementProps);

		#endregion

		#region Property Rectangle

		/// <summary>
		/// Rectangle: background and frame, then position.
		/// </summary>
		private static readonly IEnumerable<PropertyDescriptor> g_RectangleProps =
			new PropertyDescriptor[] { }
				.Concat(g_ReportElementProps)
				.Concat(g_ReportSizeProps);

		#endregion

		#region Property Textbox

		/// <summary>
		/// Textbox: font color, font, vertical alignment, grow behavior, value format, expression
		/// and the color for negative values, followed by background, frame, position and padding.
		/// The font and expression entries carry ReadOnlyAttribute(true), so their IsReadOnly is
		/// true. Paths through Paragraphs/Paragraph/TextRuns/TextRun are resolved by name one step
		/// at a time.
		/// </summary>
		private static readonly IEnumerable<PropertyDescriptor> g_TextboxProps =
			new PropertyDescriptor[]
			{
				new ReportMakroNegValPropertyDescriptor(false, new Attribute[]
				{
					new DisplayNameAttribute("Farbe"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new CategoryAttribute("Schrift"),
					new DescriptionAttribute("Schriftfarbe für den Text innerhalb des Elements über eine Farbauswahl oder Eingabe der Farbbezeichnung (z.B. Rot) oder des RGB-Wertes."),
					new EditorAttribute(typeof(RDLColorEditor), typeof(UITypeEditor)),
					new TypeConverterAttribute(typeof(PGRDLColorConverter))
				}),

				new ReportFontPropertyDescriptor(new string[] { "Paragraphs", "Paragraph", "TextRuns", "TextRun", "Style" }, typeof(Textbox), new Attribute[]
				{
					new DisplayNameAttribute("Schrift"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),					
					new CategoryAttribute("Schrift"),
					new ReadOnlyAttribute(true),
					new EditorAttribute(typeof(RDLStyleFontEditor), typeof(UITypeEditor)),
					new DescriptionAttribute("Hier werden in einem Folgedialog Einstellungen zur Schriftdarstellung festgelegt."),
					new TypeConverterAttribute(typeof(RDLStyleFontConverter))
				}),

				new ReportPropertyDescriptor(new string[] { "Style", "VerticalAlign" }, typeof(Style.VerticalAlignEnum), new Attribute[]
				{
					new DisplayNameAttribute("Ausrichtung vertikal"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new DescriptionAttribute("Einstellung zur vertikalen Ausrichtung des Textes innerhalb des Elements."),
					new CategoryAttribute("Schrift")
				}),

				new ReportPropertyDescriptor(new string[] { "CanGrow" }, typeof(bool), new Attribute[]
				{
					new DisplayNameAttribute("Vergrößerbar"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new DescriptionAttribute("Verhalten des Elements, wenn der anzuzeigende Inhalt nicht (vollständig) angezeigt werden kann." +
						"\nBei Aktivierung wird die Höhe des Feldes bei der Ausgabe an die Länge des auszugebenden Textes angepasst."),
					new CategoryAttribute("Formatierung"),
					new TypeConverterAttribute(typeof(BooleanconverterDE))
				}),

				new ReportPropertyDescriptor(new string[] { "Paragraphs", "Paragraph", "TextRuns", "TextRun", "Style", "Format" }, typeof(string), new Attribute[]
				{
					new DisplayNameAttribute("Wertformatierung"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new DescriptionAttribute("Für die Darstellung von Werten oder Datumsangaben in unterschiedlichen Formaten. Beispiele gibt es in der Hilfe."),
					new CategoryAttribute("Formatierung")
				}),

				new ReportPropertyDescriptor(new string[] { "Paragraphs", "Paragraph", "TextRuns", "TextRun", "Value" }, typeof(string), new Attribute[]
				{
					new DisplayNameAttribute("Ausdruck"),
					new ReadOnlyAttribute(true),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new DescriptionAttribute("Beschreibt den anzuzeigenden Inhalt im Element. Ggf. muss zur vollständigen Anzeige der Ausdruckseditor aufgerufen werden."),
					new EditorAttribute(typeof(RDLAusdruckEditor), typeof(UITypeEditor)),
					new CategoryAttribute("Ausdruck")
				}),

				new ReportMakroNegValPropertyDescriptor(true, new Attribute[]
				{
					new DisplayNameAttribute("Farbe für negative Werte"),
					new EditorAttribute(typeof(RDLColorEditor), typeof(UITypeEditor)),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),					
					new DescriptionAttribute("Schriftfarbe für Felder mit nummerischen Inhalten, wenn der Wert < 0 ist. Einstellung über Farbauswahl oder Eingabe der Farbbezeichnung (z.B. Rot) oder des RGB-Wertes."),
					new CategoryAttribute("Formatierung")
				})
			}
			.Concat(g_ReportElementProps)
			.Concat(g_ReportSizeProps)
			.Concat(g_ReportPaddingProps);

		#endregion

		#region Property Image

		/// <summary>
		/// Image: sizing, and the image itself through an empty path, then frame (no background),
		/// position and padding.
		/// </summary>
		private static readonly IEnumerable<PropertyDescriptor> g_ImageProps =
			new PropertyDescriptor[]
			{
				new ReportPropertyDescriptor(new string[] { "Sizing" }, typeof(Image.SizingEnum), new Attribute[]
				{
					new DisplayNameAttribute("Größenanpassung"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new DescriptionAttribute("Legt fest, ob und wie ein Bild in seiner Größe angepasst werden soll. Nähere Informationen zu den Möglichkeiten enthält die Hilfe."),
					new CategoryAttribute("Bild")
				}),
				new ReportPropertyDescriptor(new string[] { }, typeof(Image), new Attribute[]
				{
					new DisplayNameAttribute("Bild"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new CategoryAttribute("Bild"),
					new EditorAttribute(typeof(ReportImageEditor), typeof(UITypeEditor)),
					new DescriptionAttribute("Zeigt das aktuell verwendete Bild. Hier kann über Dialog auch ein anderes Bild gewählt werden."),
					new TypeConverterAttribute(typeof(ReportImageConverter))
				})
			}
			.Concat(g_ReportFrameProps)
			.Concat(g_ReportSizeProps)
			.Concat(g_ReportPaddingProps);

		#endregion

		#region Property Line

		/// <summary>
		/// Line: width, style and color of the general Border under Style, plus position. There is
		/// no background, frame or padding.
		/// </summary>
		private static readonly IEnumerable<PropertyDescriptor> g_LineProps =
			new PropertyDescriptor[]
			{
				new ReportPropertyDescriptor(new string[] { "Style", "Border", "Width" }, typeof(RDLSize), new Attribute[]
				{
					new DisplayNameAttribute("Linienstärke"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new DescriptionAttribute("Legt die Linienstärke fest.")
				}),
				new ReportPropertyDescriptor(new string[] { "Style", "Border", "Style" }, typeof(LeftBorder.StyleEnum), new Attribute[]
				{
					new DisplayNameAttribute("Linienstil"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new DescriptionAttribute("Legt fest, welche Linienart zum Einsatz kommen soll."),
					new EditorAttribute(typeof(RDLLineStyleEditor), typeof(UITypeEditor))
				}),
				new ReportPropertyDescriptor(new string[] { "Style", "Border", "Color" }, typeof(RDLColor), new Attribute[]
				{
					new DisplayNameAttribute("LinienFarbe"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new EditorAttribute(typeof(RDLColorEditor), typeof(UITypeEditor)),
					new DescriptionAttribute("Legt die Farbe der Linie fest."),
					new TypeConverterAttribute(typeof(PGRDLColorConverter))
				}),
			}
			.Concat(g_ReportSizeProps);

		#endregion

		#region Property Tablix

		/// <summary>
		/// Tablix: the font color and font apply to every TextRun in the table through XPath,
		/// followed by background, frame and position. A Tablix also gets special handling for
		/// Height and Width in ReportPropertyDescriptor.SetValue.
		/// </summary>
		private static readonly IEnumerable<PropertyDescriptor> g_TablixProps =
			new PropertyDescriptor[]
			{
				new ReportManyPropertyDescriptor(".//rdl:TextRun/rdl:Style", "Color", typeof(RDLColor), new Attribute[]
				{
					new DisplayNameAttribute("Farbe"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new CategoryAttribute("Schrift"),
					new EditorAttribute(typeof(RDLColorEditor), typeof(UITypeEditor)),
					new TypeConverterAttribute(typeof(PGRDLColorConverter)),
					new DescriptionAttribute("Schriftfarbe für den Text innerhalb des Elements über eine Farbauswahl oder Eingabe der Farbbezeichnung (z.B. Rot) oder des RGB-Wertes.")
				}),
				new ReportManyPropertyDescriptor(".//rdl:TextRun", "Style", typeof(System.Drawing.Font), new Attribute[]
				{
					new DisplayNameAttribute("Schrift"),
					new EditorBrowsableAttribute(EditorBrowsableState.Always),
					new CategoryAttribute("Schrift"),
					new EditorAttribute(typeof(RDLStyleFontEditor), typeof(UITypeEditor)),
					new DescriptionAttribute("Hier werden in einem Folgedialog Einstellungen zur Schriftdarstellung festgelegt."),
					new TypeConverterAttribute(typeof(RDLStyleFontConverter))
				})
			}
			.Concat(g_ReportElementProps)
			.Concat(g_ReportSizeProps);

		#endregion

		#endregion

		#region PropertyDescriptor ReportPropertyDescriptor

		/// <summary>
		/// Descriptor that reaches a value by a path of property names from its owner. It describes
		/// either a leaf value of type m_Typ or a nested group in m_Descriptor; each constructor
		/// sets only one of the two.
		/// </summary>
		internal class ReportPropertyDescriptor : PropertyDescriptor
		{
			protected string[] m_PropertyPath;
			protected ReportTypeDescriptor m_Descriptor;
			protected Type m_Typ;

			/// <summary>
			/// The descriptor name is "Property" followed by every path segment. For example,
			/// {"Style","PaddingLeft"} gives "PropertyStylePaddingLeft", and an empty path gives
			/// "Property".
			/// </summary>
			internal ReportPropertyDescriptor(string[] propertypath, Type typ, Attribute[] attrs)
				: base(propertypath.Aggregate("Property", (aggstr, text) => aggstr + text), attrs)
			{
				this.m_PropertyPath = propertypath;
				this.m_Typ = typ;
			}

			/// <summary>
			/// Nested-group form. m_Typ stays null, and PropertyType and ComponentType report the
			/// ReportTypeDescriptor type instead.
			/// </summary>
			internal ReportPropertyDescriptor(string[] propertypath, ReportTypeDescriptor desc, Attribute[] attrs)
				: base(propertypath.Aggregate("Property", (aggstr, text) => aggstr + text), attrs)
			{
				this.m_Descriptor = desc;
				this.m_PropertyPath = propertypath;
			}

			#region ProperyDescriptor

			/// <summary>
			/// Reset is never offered, which matches the empty ResetValue.
			/// </summary>
			public override bool CanResetValue(object component)
			{
				return false;
			}

			/// <summary>
			/// Reports the nested group type or the leaf type, not the type of the owning element.
			/// </summary>
			public override Type ComponentType
			{
				get
				{
					if (this.m_Descriptor != null)
					{
						return this.m_Descriptor.GetType();
					}
					else
					{
						return m_Typ;
					}
				}
			}

			/// <summary>
			/// For nested groups, the group's converter (a ReportBorderConverter) is used.
			/// Otherwise the base converter applies, which takes a TypeConverterAttribute from this
			/// descriptor's attributes before falling back to the property type.
			/// </summary>
			public override TypeConverter Converter
			{
				get
				{
					if (this.m_Descriptor != null)
					{
						return this.m_Descriptor.Converter;
					}
					else
					{
						return base.Converter;
					}
				}
			}

			/// <summary>
			/// Walks the path one name at a time with GetProperty, continuing only while each step
			/// yields a ReportBase. The first step that yields something else ends the walk and
			/// returns that result, even if names remain; missing colors get defaults. Example: for
			/// {"Style","BackgroundColor"} on an element without a Style, GetProperty("Style")
			/// returns null; the name is not "Color" and PropertyType is RDLColor, so a new
			/// RDLColor is returned.
			/// </summary>
			public override object GetValue(object component)
			{
				ReportBase rb = component as ReportBase;

				if (this.m_PropertyPath.Length > 0)
				{
					foreach (string name in m_PropertyPath)
					{
						// Reached only on the first step when the component is not a ReportBase.
						// Every later step either continues with a non-null ReportBase or has
						// already returned.
						if (rb == null)
						{
							break;
						}

						object obj = rb.GetProperty(name);

						ReportBase o = obj as ReportBase;
						if (o == null)
						{
							// A Textbox with a missing color shows Black instead of an empty
							// color. This only matches when the segment that failed is itself
							// named "Color".
							if (obj == null && name == "Color" && component is Textbox)
							{
								return new RDLColor("Black");
							}
							if (obj == null && this.PropertyType == typeof(RDLColor))
							{
								return new RDLColor();
							}
							else
							{
								return obj;
							}
						}

						rb = o;
					}
				}

				// Nested groups always get a fresh wrapper, even when rb is null because the
				// component was not a ReportBase.
				if (this.m_Descriptor != null)
				{
					return new ReportTypeDescriptor(this.m_Descriptor, rb);
				}
				else
				{
					if (rb != null)
					{
						// The whole path resolved to report objects, so the final object is asked
						// for its own value with an empty name and the expected type. With an
						// empty path, that object is the component itself.
						return rb.GetProperty("", this.PropertyType);
					}
					else
					{
						return null;
					}
				}
			}

			/// <summary>
			/// True only when one of the descriptor's attributes is a ReadOnlyAttribute with
			/// IsReadOnly set.
			/// </summary>
			public override bool IsReadOnly
			{
				get
				{
					return this.AttributeArray.Any(att => att is ReadOnlyAttribute && ((ReadOnlyAttribute)att).IsReadOnly);
				}
			}

			/// <summary>
			/// Used by GetValue both to choose the RDLColor default and as the type requested from
			/// the final object.
			/// </summary>
			public override Type PropertyType
			{
				get
				{
					if (this.m_Descriptor == null)
					{
						return m_Typ;
					}
					else
					{
						return this.m_Descriptor.GetType();
					}
				}
			}

			public override void ResetValue(object component)
			{
			}

			/// <summary>
			/// Writes value back along the path. The component must be a ReportBase, because obj is
			/// dereferenced without a check. If the component and the value are the same reference,
			/// nothing is written.
			/// </summary>
			public override void SetValue(object component, object value)
			{
				if (component == value)
				{
					return;
				}

				ReportBase obj = component as ReportBase;
				
				// For a Tablix, a path starting with Height or Width goes through SetHeight or
				// SetWidth. The value's string form is parsed as an RDLSize and converted to
				// float.
				Tablix tab = component as Tablix;
				if (tab != null)
				{
					if (this.m_PropertyPath.Length > 0)
					{
						if (this.m_PropertyPath[0] == "Height")
						{
							tab.SetHeight((float)new RDLSize(value.ToString()));
						}
						else if (this.m_PropertyPath[0] == "Width")
						{
							tab.SetWidth((float)new RDLSize(value.ToString()));
						}
						else
						{
							// Any other Tablix path takes the same route as for other elements.
							obj.SetCreateProperties(this.m_PropertyPath, value);
						}
					}
					else
					{
						// An empty path writes under the descriptor name, which is "Property" in
						// that case.
						obj.SetProperty(this.Name, value);
					}
				}
				else
				{
					if (this.m_PropertyPath.Length > 0)
					{
						obj.SetCreateProperties(this.m_PropertyPath, value);
					}
					else
					{
						obj.SetProperty(this.Name, value);
					}
				}
			}

			/// <summary>
			/// Always false, so the grid never reports a value as differing from its default.
			/// </summary>
			public override bool ShouldSerializeValue(object component)
			{
				return false;
			}
			#endregion
		}

		#endregion

		#region PropertyDescriptor ReportFontPropertyDescriptor

		/// <summary>
		/// Font descriptor used by Textbox. GetValue hands the whole component to the font editor
		/// and converter, and SetValue takes a Style and writes five of its font fields below the
		/// configured path.
		/// </summary>
		class ReportFontPropertyDescriptor : ReportPropertyDescriptor
		{
			internal ReportFontPropertyDescriptor(string[] propertypath, Type typ, Attribute[] attrs)
				: base(propertypath, typ, attrs)
			{
			}

			/// <summary>
			/// Returns the component itself, or null when it is not a ReportBase; the path is not
			/// walked here.
			/// </summary>
			public override object GetValue(object component)
			{
				ReportBase obj = component as ReportBase;

				return obj;
			}

			/// <summary>
			/// Does nothing when the value is not a Style or the component is not a ReportBase.
			/// With the Textbox path, each field lands at
			/// Paragraphs/Paragraph/TextRuns/TextRun/Style/&lt;field&gt;; with an empty path, it
			/// lands under the component's own Style.
			/// </summary>
			public override void SetValue(object component, object value)
			{
				ReportBase obj = component as ReportBase;
				Style st = value as Style;
				if (obj != null && st != null)
				{
					if (this.m_PropertyPath.Length > 0)
					{
						obj.SetCreateProperties(GetProp("FontFamily"), st.FontFamily);
						obj.SetCreateProperties(GetProp("FontSize"), st.FontSize);
						obj.SetCreateProperties(GetProp("FontStyle"), st.FontStyle);
						obj.SetCreateProperties(GetProp("FontWeight"), st.FontWeight);
						obj.SetCreateProperties(GetProp("TextDecoration"), st.TextDecoration);
					}
					else
					{
						obj.SetCreateProperties(new string[] { "Style", "FontFamily" }, st.FontFamily);
						obj.SetCreateProperties(new string[] { "Style", "FontSize" }, st.FontSize);
						obj.SetCreateProperties(new string[] { "Style", "FontStyle" }, st.FontStyle);
						obj.SetCreateProperties(new string[] { "Style", "FontWeight" }, st.FontWeight);
						obj.SetCreateProperties(new string[] { "Style", "TextDecoration" }, st.TextDecoration);
					}
				}
			}

			/// <summary>
			/// Builds a new array on each call so that m_PropertyPath, shared by every use of this
			/// descriptor, is not changed. For example, GetProp("FontSize") returns the
			/// five-segment path with one more segment appended.
			/// </summary>
			string[] GetProp(string str)
			{
				List<string> newlist = this.m_PropertyPath.ToList();
				newlist.Add(str);
				return newlist.ToArray();
			}
		}

		#endregion

		#region PropertyDescriptor ReportManyPropertyDescriptor

		/// <summary>
		/// Descriptor that applies one property to every element an XPath expression selects below
		/// the owner's XML element. Its name is also the property read and written on each match,
		/// e.g. "Color" on every TextRun Style.
		/// </summary>
		class ReportManyPropertyDescriptor : PropertyDescriptor
		{
			private string m_PropertyPath;
			private ReportTypeDescriptor m_Descriptor;
			private Type m_Typ;

			internal ReportManyPropertyDescriptor(string propertypath, string property, Type typ, Attribute[] attrs)
				: base(property, attrs)
			{
				this.m_PropertyPath = propertypath;
				this.m_Typ = typ;
			}

			internal ReportManyPropertyDescriptor(string propertypath, string property, ReportTypeDescriptor desc, Attribute[] attrs)
				: base(property, attrs)
			{
				this.m_Descriptor = desc;
				this.m_PropertyPath = propertypath;
			}

			#region ProperyDescriptor

			public override bool CanResetValue(object component)
			{
				return false;
			}

			public override Type ComponentType
			{
				get
				{
					if (this.m_Descriptor != null)
					{
						return this.m_Descriptor.GetType();
					}
					else
					{
						return m_Typ;
					}
				}
			}

			public override TypeConverter Converter
			{
				get
				{
					if (this.m_Descriptor != null)
					{
						return this.m_Descriptor.Converter;
					}
					else
					{
						return base.Converter;
					}
				}
			}

			/// <summary>
			/// Collects the string form of the property from each match, skipping elements that do
			/// not map to a ReportBase and values that are null. Returns null as soon as two
			/// strings differ, so mixed settings show no value. For example, colors "Red", "Red",
			/// "Blue" give null, while three "Red" give the value converted back from "Red". The
			/// component must be a ReportBase, because obj is used without a check.
			/// </summary>
			public override object GetValue(object component)
			{
				ReportBase obj = component as ReportBase;
				// The rdl prefix in the expressions is resolved through
				// ReportBase.DefaultNamespaceResolver.
				var properties = obj.XEle.XPathSelectElements(m_PropertyPath, ReportBase.DefaultNamespaceResolver);

				string val = null;
				foreach (XElement xel in properties)
				{
					ReportBase rb = ReportBase.FromXElement(xel);
					if (rb != null)
					{
						object value = rb.GetProperty(this.Name, this.PropertyType);
						if (value != null)
						{
							string str = this.Converter != null ? this.Converter.ConvertToString(value) : value.ToString();
							if (val == null)
							{
								val = str;
							}
							else if (val != str)
							{
								return null;
							}
						}
					}
				}

				// When there are no matches or no non-null values, val is still null here and is
				// passed to the converter as is.
				return this.Converter != null ? this.Converter.ConvertFromString(val) : val;
			}

			/// <summary>
			/// Always editable, whatever ReadOnlyAttribute the attributes hold.
			/// </summary>
			public override bool IsReadOnly
			{
				get
				{
					return false;
				}
			}

			public override Type PropertyType
			{
				get
				{
					if (this.m_Descriptor == null)
					{
						return m_Typ;
					}
					else
					{
						return this.m_Descriptor.GetType();
					}
				}
			}

			public override void ResetValue(object component)
			{
			}

			/// <summary>
			/// Writes to every matched element that maps to a ReportBase. The component must be a
			/// ReportBase, as in GetValue.
			/// </summary>
			public override void SetValue(object component, object value)
			{
				ReportBase obj = component as ReportBase;
				var properties = obj.XEle.XPathSelectElements(this.m_PropertyPath, ReportBase.DefaultNamespaceResolver);

				foreach (XElement xel in properties)
				{
					ReportBase rb = ReportBase.FromXElement(xel);
					if (rb != null)
					{
						// The font entry is declared as System.Drawing.Font, but the value it
						// expects is a Style. Four font fields are copied into each match's Style,
						// and TextDecoration is not among them. A match without a Style, or a
						// value that is not a Style, leaves that element unchanged.
						if (this.PropertyType == typeof(System.Drawing.Font))
						{
							Style rs = rb.GetProperty<Style>("Style");
							Style val = value as Style;

							if (val != null && rs != null)
							{
								rs.FontFamily = val.FontFamily;
								rs.FontSize = val.FontSize;
								rs.FontStyle = val.FontStyle;
								rs.FontWeight = val.FontWeight;
							}
						}
						else
						{
							rb.SetProperty(this.Name, value);
						}
					}
				}
			}

			public override bool ShouldSerializeValue(object component)
			{
				return false;
			}
			#endregion
		}

		#endregion

		#region getDescriptors

		/// <summary>
		/// One g_Maps entry: the descriptors to show, plus an optional Selector that picks the
		/// object that is actually wrapped.
		/// </summary>
		private class MapEntry
		{
			public IEnumerable<PropertyDescriptor> PDCS { get; set; }

			public Func<ReportBase, ReportBase> Selector { get; set; }
		}

		/// <summary>
		/// Maps exact runtime types to their descriptors. It is declared last because it reads
		/// every descriptor field during static initialization. Each list is shared, so all
		/// wrappers for the same type expose the same descriptor instances.
		/// </summary>
		private static Dictionary<Type, MapEntry> g_Maps =
			new Dictionary<Type, MapEntry>
			{
				{ typeof(Body), new MapEntry { PDCS = g_BodyProps } },
				{ typeof(PageFooter), new MapEntry { PDCS = g_ReportSectionProps } },
				{ typeof(PageHeader), new MapEntry { PDCS = g_ReportSectionProps } },
				{ typeof(Report), new MapEntry { PDCS = g_ReportProps, Selector = rep => ((Report)rep).FirstSection().Page } },
				{ typeof(Textbox), new MapEntry { PDCS = g_TextboxProps } },
				{ typeof(Rectangle), new MapEntry { PDCS = g_RectangleProps } },
				{ typeof(Tablix), new MapEntry { PDCS = g_TablixProps } },
				{ typeof(Image), new MapEntry { PDCS = g_ImageProps } },
				{ typeof(Line), new MapEntry { PDCS = g_LineProps } },
			};
		#endregion
	}
}
