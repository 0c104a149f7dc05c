namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Torderel.Irw.SystemComponents.IrwDruck.Kernel.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Blank {
            get {
                return ResourceManager.GetString("Blank", resourceCulture);
            }
        }

        internal static string EmptyDataSet {
            get {
                return ResourceManager.GetString("EmptyDataSet", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap FI_Ausdruck_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Ausdruck_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FI_Ausdruck_16x16_dis {
            get {
                object obj = ResourceManager.GetObject("FI_Ausdruck_16x16_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FI_Ausrichten_linksbuendig_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Ausrichten_linksbuendig_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap FI_Ausrichten_rechtsbuendig_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Ausrichten_rechtsbuendig_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap FI_Ausrichten_zentriert_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Ausrichten_zentriert_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap FI_Ausschneiden_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Ausschneiden_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap FI_Bild_importieren_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Bild_importieren_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FI_Datei_exportieren_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Datei-exportieren_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap FI_Datei_importieren_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Datei-importieren_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap FI_Drucken_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Drucken_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap FI_Einfuegen_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Einfuegen_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap FI_Exportieren_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Exportieren_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap FI_Fett_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Fett_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FI_Importieren_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Importieren_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap FI_Kopieren_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Kopieren_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap FI_Kursiv_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Kursiv_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap FI_Oeffnen_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Oeffnen_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap FI_Rueckgaengig_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Rueckgaengig_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap FI_Speichern_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Speichern_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FI_Speichern_Kopieren_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Speichern-Kopieren_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap FI_Unterstrichen_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Unterstrichen_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap FI_Wiederherstellen_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Wiederherstellen_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string Image {
            get {
                return ResourceManager.GetString("Image", resourceCulture);
            }
        }

        internal static string nameBody {
            get {
                return ResourceManager.GetString("nameBody", resourceCulture);
            }
        }
        
        internal static string nameCell {
            get {
                return ResourceManager.GetString("nameCell", resourceCulture);
            }
        }

        internal static string nameFooter {
            get {
                return ResourceManager.GetString("nameFooter", resourceCulture);
            }
        }

        internal static string nameFrame {
            get {
                return ResourceManager.GetString("nameFrame", resourceCulture);
            }
        }
        
        internal static string nameHeader {
            get {
                return ResourceManager.GetString("nameHeader", resourceCulture);
            }
        }
        
        internal static string nameLine {
            get {
                return ResourceManager.GetString("nameLine", resourceCulture);
            }
        }
        
        internal static string namePage {
            get {
                return ResourceManager.GetString("namePage", resourceCulture);
            }
        }

        internal static string nameRect {
            get {
                return ResourceManager.GetString("nameRect", resourceCulture);
            }
        }
        
        internal static string nameRectangle {
            get {
                return ResourceManager.GetString("nameRectangle", resourceCulture);
            }
        }
        
        internal static string nameRpage {
            get {
                return ResourceManager.GetString("nameRpage", resourceCulture);
            }
        }
        
        internal static string nameRun {
            get {
                return ResourceManager.GetString("nameRun", resourceCulture);
            }
        }
        
        internal static string nameShape {
            get {
                return ResourceManager.GetString("nameShape", resourceCulture);
            }
        }

        internal static string nameShapeError {
            get {
                return ResourceManager.GetString("nameShapeError", resourceCulture);
            }
        }
        
        internal static string nameShapeText {
            get {
                return ResourceManager.GetString("nameShapeText", resourceCulture);
            }
        }
        
        internal static string nameTablix {
            get {
                return ResourceManager.GetString("nameTablix", resourceCulture);
            }
        }
        
        internal static string Table {
            get {
                return ResourceManager.GetString("Table", resourceCulture);
            }
        }

        internal static string TextBox {
            get {
                return ResourceManager.GetString("TextBox", resourceCulture);
            }
        }
    }
}
