/*
 * Holds the controller as an untyped object, so callers must cast it, and an integer content type;
 * both are read-write.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
    public interface IDesignerObserver
    {
        object ControllerIrwDruck
        {
            get;
            set;
        }

        /// <summary>
        /// 0 = Report
        /// 1 = Vorlage
        /// </summary>
        int ContentTyp
        {
            get;
            set;
        }
    }
}
