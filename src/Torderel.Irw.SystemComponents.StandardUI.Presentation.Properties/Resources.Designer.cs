namespace Torderel.Irw.SystemComponents.StandardUI.Presentation.Properties {
    using System;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Torderel.Irw.SystemComponents.StandardUI.Presentation.Properties.Resources", typeof(Resources).Assembly);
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

        internal static System.Drawing.Bitmap ArrowCollapsed {
            get {
                object obj = ResourceManager.GetObject("ArrowCollapsed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ArrowExpanded {
            get {
                object obj = ResourceManager.GetObject("ArrowExpanded", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        internal static string ConfigPage {
            get {
                return ResourceManager.GetString("ConfigPage", resourceCulture);
            }
        }

        internal static string Torderel_Irw_SystemComponents_StandardUI_Feld {
            get {
                return ResourceManager.GetString("Torderel.Irw.SystemComponents.StandardUI.Feld", resourceCulture);
            }
        }

        internal static string Torderel_Irw_SystemComponents_StandardUI_Felder_leeren {
            get {
                return ResourceManager.GetString("Torderel.Irw.SystemComponents.StandardUI.Felder_leeren", resourceCulture);
            }
        }

        internal static string Torderel_Irw_SystemComponents_StandardUI_Kriterien_und_Zusatzinformationen {
            get {
                return ResourceManager.GetString("Torderel.Irw.SystemComponents.StandardUI.Kriterien_und_Zusatzinformationen", resourceCulture);
            }
        }

        internal static string Torderel_Irw_SystemComponents_StandardUI_Operator {
            get {
                return ResourceManager.GetString("Torderel_Irw_SystemComponents_StandardUI_Operator", resourceCulture);
            }
        }

        internal static string Torderel_Irw_SystemComponents_StandardUI_Wert {
            get {
                return ResourceManager.GetString("Torderel_Irw_SystemComponents_StandardUI_Wert", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Feedback_ModalDialogWorking_Image {
            get {
                object obj = ResourceManager.GetObject("Feedback_ModalDialogWorking_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Feedback_StatusbarBackgroundProcess_Image {
            get {
                object obj = ResourceManager.GetObject("Feedback_StatusbarBackgroundProcess_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Feedback_StatusbarWorking_Image {
            get {
                object obj = ResourceManager.GetObject("Feedback_StatusbarWorking_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FI_Auswahldialog_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Auswahldialog_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FI_Hinzufuegen_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Hinzufuegen_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FI_Link_inaktiv_LL_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Link_inaktiv_LL_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FI_Link_LL_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Link_LL_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FI_Link_pressed_LL_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Link_pressed_LL_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FI_Loeschen_16x16 {
            get {
                object obj = ResourceManager.GetObject("FI_Loeschen_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string FilterAnwenden {
            get {
                return ResourceManager.GetString("FilterAnwenden", resourceCulture);
            }
        }

        internal static string FilterCaption {
            get {
                return ResourceManager.GetString("FilterCaption", resourceCulture);
            }
        }

        internal static string FilterFelderLeeren {
            get {
                return ResourceManager.GetString("FilterFelderLeeren", resourceCulture);
            }
        }

        internal static string FilterKommentarCaption {
            get {
                return ResourceManager.GetString("FilterKommentarCaption", resourceCulture);
            }
        }

        internal static string FilterKriterienZusatzinfo {
            get {
                return ResourceManager.GetString("FilterKriterienZusatzinfo", resourceCulture);
            }
        }

        internal static string FilterListCondition_CheckMinMaxValue_Der_Wert_ist_größer_als_der_erlaubt_Maximalwert__ {
            get {
                return ResourceManager.GetString("FilterListCondition_CheckMinMaxValue_Der_Wert_ist_größer_als_der_erlaubt_Maximalw" +
                        "ert__", resourceCulture);
            }
        }

        internal static string FilterListCondition_CheckMinMaxValue_Der_Wert_ist_größer_als_der_erlaubt_Minimalwert__ {
            get {
                return ResourceManager.GetString("FilterListCondition_CheckMinMaxValue_Der_Wert_ist_größer_als_der_erlaubt_Minimalw" +
                        "ert__", resourceCulture);
            }
        }

        internal static string FilterListCondition_MultiChoise_oder {
            get {
                return ResourceManager.GetString("FilterListCondition_MultiChoise_oder", resourceCulture);
            }
        }

        internal static string FilterListCondition_txtBis_Validating_Bitte_Suchparameter_einstellen_ {
            get {
                return ResourceManager.GetString("FilterListCondition_txtBis_Validating_Bitte_Suchparameter_einstellen_", resourceCulture);
            }
        }

        internal static string FilterListCondition_txtBis_Validating_Der_Von_Wert_muss_auch_ausgefuellt_werden {
            get {
                return ResourceManager.GetString("FilterListCondition_txtBis_Validating_Der_Von_Wert_muss_auch_ausgefuellt_werden", resourceCulture);
            }
        }

        internal static string FilterListCondition_txtVon_Validating_Der_Von_Wert_ist_groesser_als_der_Bis_Wert {
            get {
                return ResourceManager.GetString("FilterListCondition_txtVon_Validating_Der_Von_Wert_ist_groesser_als_der_Bis_Wert", resourceCulture);
            }
        }

        internal static string FilterListCondition_txtVon_Validating_Der_Wert_ist_nicht_gueltig {
            get {
                return ResourceManager.GetString("FilterListCondition_txtVon_Validating_Der_Wert_ist_nicht_gueltig", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Link_Pfeil_13x9 {
            get {
                object obj = ResourceManager.GetObject("Link_Pfeil_13x9", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Link_Pfeil_16x16 {
            get {
                object obj = ResourceManager.GetObject("Link_Pfeil_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string NachtraeglichEingabe {
            get {
                return ResourceManager.GetString("NachtraeglichEingabe", resourceCulture);
            }
        }

        internal static string NoDataExists {
            get {
                return ResourceManager.GetString("NoDataExists", resourceCulture);
            }
        }

        internal static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }

        internal static string Progress {
            get {
                return ResourceManager.GetString("Progress", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap sanduhr {
            get {
                object obj = ResourceManager.GetObject("sanduhr", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string UniversalNavigatorView_InitializeComponent_XGridComboBox {
            get {
                return ResourceManager.GetString("UniversalNavigatorView_InitializeComponent_XGridComboBox", resourceCulture);
            }
        }

        internal static string WaitFormCancelText {
            get {
                return ResourceManager.GetString("WaitFormCancelText", resourceCulture);
            }
        }

        internal static string WaitFormPleaseWait {
            get {
                return ResourceManager.GetString("WaitFormPleaseWait", resourceCulture);
            }
        }
    }
}
