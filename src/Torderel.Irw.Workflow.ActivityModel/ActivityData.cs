/*
 * Wraps a business object, or just a type and a name, as data-contract strings: the value is
 * stored as XML written by DataContractSerializer and the type as its assembly-qualified name.
 * Type is rebuilt from that string on each read, falling back to the assemblies already loaded in
 * the current AppDomain. GetValue turns the XML back into an object of that type. Equality and
 * hashing use only Type and Name, never the stored XML.
 */
namespace Torderel.Irw.Workflow.ActivityModel
{
  using System;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using System.Reflection;
  using System.Runtime.Serialization;
  using System.Text;
  using System.Xml;

  using Torderel.Framework.ServiceBus;

  using JetBrains.Annotations;

  [DataContract]
  public class ActivityData
    {
        public ActivityData()
        {
        } 

        /// <summary>
        /// The type-only constructors leave XmlData null and HasValue false, so there is no value
        /// for GetValue to read.
        /// </summary>
        public ActivityData(Type type)
        {
            this.Type = type;
        }

        public ActivityData(string name, Type type)
        {
            this.Type = type;
            this.Name = name;
        }

        public ActivityData(string name, BusinessObject value)
        : this(value)
        {
            this.Name = name;
        }

        /// <summary>
        /// Serializes with the value's runtime type rather than BusinessObject, so GetValue must
        /// resolve that same type to read it back.
        /// </summary>
        public ActivityData([NotNull] BusinessObject value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            this.Type = value.GetType();
            var serializer = new DataContractSerializer(this.Type);

            var buf = new StringBuilder();
            using (var sw = new StringWriter(buf, CultureInfo.InvariantCulture))
            using (var writer = new XmlTextWriter(sw))
            {
                serializer.WriteObject(writer, value); 
            }

            this.XmlData = buf.ToString();
            this.HasValue = true;
        }

        [DataMember]
        public bool HasValue { get; private set; }

        [DataMember]
        public string Name { get; private set; }

        /// <summary>
        /// Type is not itself a DataMember: only TypeName travels, and the getter resolves it again
        /// on each access, returning null when neither lookup finds it.
        /// </summary>
        public Type Type
        {
            get
            {
                return this.GetObjectType();
            }

            private set
            {
                this.TypeName = value.AssemblyQualifiedName;
            }
        }

        private Type GetObjectType()
        {
            var type = Type.GetType(this.TypeName);
            if (type != null)
            {
                return type;
            }

            // In an assembly-qualified name, everything after the first comma is the assembly's
            // full display name, the same form Assembly.FullName returns, so this exact string
            // comparison can only match an already loaded assembly.
            var typeInfo = ParseTypeName(this.TypeName);
            if (typeInfo == null)
            {
                return null;
            }

            var assembly = AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(asm => asm.FullName == typeInfo.AssemblyName);

            if (assembly != null)
            {
                type = assembly.GetType(typeInfo.TypeName);
            }

            return type;
        }

        [DataMember]
        private string TypeName { get; set; }

        [DataMember]
        private string XmlData { get; set; }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Only objects whose runtime type is exactly ActivityData reach the value comparison;
            // any other type, subclasses included, is unequal unless it is this same reference.
            if (obj.GetType() != typeof(ActivityData))
            {
                return false;
            }

            return this.Equals((ActivityData)obj);
        }

        public bool Equals(ActivityData other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Neither the stored XML nor HasValue is compared, so two instances with the same type
            // and name are equal even when their values differ.
            return other.Type == this.Type && Equals(other.Name, this.Name);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null Type or Name counts as 0, so an instance without a Name hashes to the
                // Type's hash times 397.
                return ((this.Type != null ? this.Type.GetHashCode() : 0) * 397) ^ (this.Name != null ? this.Name.GetHashCode() : 0);
            }
        }

        public BusinessObject GetValue()
        {
            var type = this.Type;
            if (type != null && !typeof(BusinessObject).IsAssignableFrom(type))
            {
                throw new InvalidCastException("The stored type is not a business object.");
            }

            var serializer = new DataContractSerializer(type);
            // An instance built from a type alone has no XML, so the StringReader receives null
            // and throws ArgumentNullException; check HasValue first.
            using (var sr = new StringReader(this.XmlData))
            using (var reader = new XmlTextReader(sr))
            {
                reader.DtdProcessing = DtdProcessing.Prohibit;
                return (BusinessObject)serializer.ReadObject(reader);
            }
        }

        private static TypeInfo ParseTypeName(string assemblyName)
        {
            if (string.IsNullOrEmpty(assemblyName))
            {
                return null;
            }

            // Example: "Ns.Foo, Lib" has its comma at index 6 and splits into "Ns.Foo" and "Lib";
            // a string with no comma, or whose first comma is its last character, gives null.
            var indexType = assemblyName.IndexOf(',');
            if (indexType <= -1 || indexType >= assemblyName.Length - 1)
            {
                return null;
            }

            return new TypeInfo(assemblyName.Substring(0, indexType).Trim(), assemblyName.Substring(indexType+1).Trim());
        }

        private sealed class TypeInfo
        {
            public TypeInfo(string typeName, string assemblyName)
            {
                if (typeName == null)
                {
                    throw new ArgumentNullException("typeName");
                }

                if (assemblyName == null)
                {
                    throw new ArgumentNullException("assemblyName");
                }

                this.TypeName = typeName;
                this.AssemblyName = assemblyName;
            }

            public string TypeName { get; private set; }

            public string AssemblyName { get; private set; }
        }
    }
}
