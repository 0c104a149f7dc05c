/*
 * Builds and holds a collection of wrapped property descriptors for print data records. Init fills
 * it once from a typed list's item properties or the list object's own properties, wrapping each
 * with its attributes; AddProperty then appends string-typed properties by name. Init must run
 * first, since AddProperty uses the collection without a null check.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    using System.ComponentModel;
    using System;

    public class PrintDataRecordManager
    {
        private PropertyDescriptorCollection propertyDescriptorCollection;

        public PrintDataRecordManager()
        {
        }

        public void Init(object listObject, ITypedList typedList)
        {
            // Only the first call builds the collection; later calls leave it unchanged, even with
            // different arguments.
            if(this.propertyDescriptorCollection == null)
            {
                this.propertyDescriptorCollection = new PropertyDescriptorCollection(null);

                // typedList wins; listObject is read only when typedList is null.
                PropertyDescriptorCollection propertyDescriptors = typedList != null
                   ? typedList.GetItemProperties(null)
                   : TypeDescriptor.GetProperties(listObject);

                foreach(PropertyDescriptor propertyDescriptor in propertyDescriptors)
                {
                    Attribute[] origAttributes = new Attribute[propertyDescriptor.Attributes.Count];
                    propertyDescriptor.Attributes.CopyTo(origAttributes, 0);

                    PrintDataRecordPropertyDescriptor printDataRecordPropertyDescriptor =
                        new PrintDataRecordPropertyDescriptor(propertyDescriptor, propertyDescriptor.Name, origAttributes);
                    this.propertyDescriptorCollection.Add(printDataRecordPropertyDescriptor);
                }
            }
        }

        public void AddProperty(string propertyName)
        {
            // Find with true ignores case, so an existing "Name" blocks adding "name".
            if(this.propertyDescriptorCollection.Find(propertyName, true) == null)
            {
                // Added properties are declared on this manager's type and typed as string.
                PropertyDescriptor propertyDescriptor = TypeDescriptor.CreateProperty(this.GetType(), propertyName, typeof(string));

                this.propertyDescriptorCollection.Add(
                    new PrintDataRecordPropertyDescriptor(
                        propertyDescriptor, propertyDescriptor.Name, new Attribute[0]));
            }
        }

        public PropertyDescriptorCollection PropertyDescriptorCollection
        {
            get { return this.propertyDescriptorCollection;  }
            set { this.propertyDescriptorCollection = value; }
        }
    }
}
