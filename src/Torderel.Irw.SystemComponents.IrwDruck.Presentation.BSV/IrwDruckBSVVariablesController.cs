/*
 * Builds the data source for the BSV variables grid tree. If no variable list has been set through
 * the state attribute, it returns the rows that TreeBuilder creates. Otherwise it returns a single
 * group node named "Variablen" that holds one child element per variable.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Business.BSV;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.BSV
{
  public class IrwDruckBSVVariablesController : Torderel.Irw.Kernel.ControllerBase
  {
     /// <summary>
    /// The application variables.
    /// </summary>
    [Torderel.Framework.StateModel.State( "Torderel.Irw.SystemComponents.IrwDruck.BSV.BSVVariables" )]
    public List<IVariable> ApplicationVariableList { get; set; }

     public System.Collections.Generic.IEnumerable<object> GetDataSource()
     {
       // Only null takes the TreeBuilder path; an empty list goes to the else branch and yields
       // the "Variablen" group with no children.
       if (this.ApplicationVariableList == null)
       {
         TreeBuilder t = new TreeBuilder();
         return t.CreateDataSource( false, true, true ).ToList<object>();
       }
       else
       {
         List<TreeBuilder.GridTreeTyp> typElements = new List<TreeBuilder.GridTreeTyp>()
                                                    { 
                                                      new TreeBuilder.GridTreeTyp() 
                                                        { 
                                                          Name = "Variablen" ,
																													Value = CreateVariables().ToList()
                                                        }
                                                    };

         return typElements;
       }
     }

     private IEnumerable<TreeBuilder.GridTreeTypElement> CreateVariables()
     {
       List<TreeBuilder.GridTreeTypElement> retVal = new List<TreeBuilder.GridTreeTypElement>();

       foreach ( IVariable item in ApplicationVariableList )
       {
         // The IVariable itself is stored as the element value, so the grid row carries the
         // original object and shows only its DisplayName.
         retVal.Add( new TreeBuilder.GridTreeTypElement() { DisplayMember = item.DisplayName, Value = item } );
       }
       return retVal;
     }
  }
}
