using System.ComponentModel;
using System.Windows.Forms;
using Torderel.Framework.Dataelements;
using Torderel.Framework.PresentationModel;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The edit control's tie to its work item.
    /// </summary>
    public abstract partial class MetaDataControlBase : IExtendedDflContext
    {
        /// <summary>Gets or sets the work item that owns the control (its actions and context menus).</summary>
        [DefaultValue(null)]
        public UIWorkItem OwnerWorkItem { get; set; }

        /// <summary>
        ///     Gets the data element of the property the control's text is bound to, from the data element manager of the
        ///     owner work item (or the default one); null when the text is not bound or the property has no data element.
        /// </summary>
        public IDataelement GetAssignedDataelement()
        {
            Binding binding = this.DataBindings["Text"];
            IDataelementManager manager = this.OwnerWorkItem == null ? null : this.OwnerWorkItem.Services.Get<IDataelementManager>();
            manager = manager ?? DataelementValueTypeConverter.DefaultDataelementManager;
            if (binding == null || binding.DataSource == null || manager == null)
            {
                return null;
            }

            BindingMemberInfo member = binding.BindingMemberInfo;
            object list = ListBindingHelper.GetList(binding.DataSource, member.BindingPath);
            PropertyDescriptor property = ListBindingHelper.GetListItemProperties(list).Find(member.BindingField, true);
            object component = binding.BindingManagerBase != null && binding.BindingManagerBase.Count > 0 ? binding.BindingManagerBase.Current : null;
            return property == null ? null : manager.GetAssignedDataelement(component, property);
        }
    }
}
