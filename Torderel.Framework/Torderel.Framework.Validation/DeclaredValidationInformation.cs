using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Torderel.Framework.Dataelements;
using Torderel.Framework.Extenders;

namespace Torderel.Framework.Validation
{
    /// <summary>
    /// The rules a class declares under its <see cref="ValidationKeyAttribute"/>: each member is checked against the
    /// data element its <see cref="DataelementAttribute"/> assigns and, where the member carries a validation key of
    /// its own, its value against the rules under that key. The rules hold in every rule set.
    /// </summary>
    public class DeclaredValidationInformation : IValidationInformation
    {
        private readonly ValidationManager manager;
        private readonly Type type;

        /// <summary>
        /// Initializes a new instance for the rules the type declares.
        /// </summary>
        public DeclaredValidationInformation(ValidationManager manager, Type type)
        {
            this.manager = manager;
            this.type = type;
        }

        /// <summary>Gets the class whose declarations make the rules.</summary>
        public Type DeclaringType
        {
            get { return this.type; }
        }

        /// <inheritdoc />
        public IValidator CreateValidator(string ruleSet, string member, WorkItemModel.WorkItem workItem)
        {
            PropertyDescriptor property = TypeDescriptor.GetProperties(this.type)[member];
            if (property == null || (property.Attributes[typeof(DataelementAttribute)] == null && property.Attributes[typeof(ValidationKeyAttribute)] == null))
            {
                return null;
            }

            return new DeclaredMemberValidator(this.manager, property, ruleSet);
        }
    }

    /// <summary>
    /// Checks a member's value by what the member declares: its data element and its own validation key.
    /// </summary>
    public class DeclaredMemberValidator : IValidator
    {
        /// <summary>The message of a finding: the value of a member breaks the rules of the member's key (the findings are its sub-findings).</summary>
        public const string MemberInvalidMessageId = "Torderel.Framework.Validation.MemberInvalid";

        private readonly ValidationManager manager;
        private readonly PropertyDescriptor declared;
        private readonly string ruleSet;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="manager">The manager that checks data elements and the rules under keys.</param>
        /// <param name="declared">The member whose declarations are the rules.</param>
        /// <param name="ruleSet">The rule set by which a keyed value is checked.</param>
        public DeclaredMemberValidator(ValidationManager manager, PropertyDescriptor declared, string ruleSet)
        {
            this.manager = manager;
            this.declared = declared;
            this.ruleSet = ruleSet;
        }

        /// <inheritdoc />
        public void Validate(object component, object value, PropertyDescriptor propertyDescriptor, IValidationResultCollection results, ICollection<IExtender> extenders, IExtenderContext extenderContext)
        {
            this.manager.ValidateByDataelement(component, this.declared, value, results);
            var key = this.declared.Attributes[typeof(ValidationKeyAttribute)] as ValidationKeyAttribute;
            if (key == null || value == null)
            {
                return;
            }

            IValidationResultCollection inner = this.manager.ValidateByKey(value, key, new ValidationParameters(this.ruleSet));
            if (inner.Count == 0)
            {
                return;
            }

            IValidationResult result = this.manager.CreateNewValidationResult(MemberInvalidMessageId);
            result.ValidationItemName = this.declared.Name;
            result.ValidationItem = value;
            result.ValidationItemDisplayName = this.declared.DisplayName;
            result.AdditionalValues["Name"] = this.declared.DisplayName;
            foreach (IValidationResult finding in inner)
            {
                result.SubResults.Add(finding);
            }

            results.Add(result);
        }
    }

    /// <summary>
    /// The validation keys that classes declare, found in every loaded assembly that uses the framework, and in
    /// each such assembly as it is loaded (so resolving a type of a plug-in makes its rules known).
    /// </summary>
    internal static class DeclaredValidationKeys
    {
        private static readonly object Sync = new object();
        private static readonly Dictionary<string, Type> Keys = new Dictionary<string, Type>();
        private static readonly HashSet<Assembly> Scanned = new HashSet<Assembly>();
        private static int version;

        static DeclaredValidationKeys()
        {
            AppDomain.CurrentDomain.AssemblyLoad += (sender, e) => Scan(e.LoadedAssembly);
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Scan(assembly);
            }
        }

        /// <summary>Gets a number that changes whenever keys are found.</summary>
        internal static int Version
        {
            get { return version; }
        }

        /// <summary>Gets the declared keys and the classes declaring them.</summary>
        internal static KeyValuePair<string, Type>[] GetKeys()
        {
            lock (Sync)
            {
                return Keys.ToArray();
            }
        }

        private static void Scan(Assembly assembly)
        {
            Assembly framework = typeof(ValidationKeyAttribute).Assembly;
            if (assembly.IsDynamic || (assembly != framework && !assembly.GetReferencedAssemblies().Any(a => a.FullName == framework.FullName)))
            {
                return;
            }

            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = ex.Types.Where(t => t != null).ToArray();
            }

            lock (Sync)
            {
                if (!Scanned.Add(assembly))
                {
                    return;
                }

                foreach (Type type in types)
                {
                    foreach (ValidationKeyAttribute key in type.GetCustomAttributes(typeof(ValidationKeyAttribute), false))
                    {
                        if (!Keys.ContainsKey(key.Key))
                        {
                            Keys.Add(key.Key, type);
                        }
                    }
                }

                version++;
            }
        }
    }

    /// <summary>
    /// The rules of a validation manager by key: those registered, and before every read those the loaded classes
    /// declare and that no one registered yet.
    /// </summary>
    internal sealed class ValidationInformationDictionary : IDictionary<string, IValidationInformation>
    {
        private readonly Dictionary<string, IValidationInformation> items = new Dictionary<string, IValidationInformation>();
        private readonly ValidationManager manager;
        private int version = -1;

        internal ValidationInformationDictionary(ValidationManager manager)
        {
            this.manager = manager;
        }

        private Dictionary<string, IValidationInformation> Items
        {
            get
            {
                if (this.version != DeclaredValidationKeys.Version)
                {
                    this.version = DeclaredValidationKeys.Version;
                    foreach (KeyValuePair<string, Type> key in DeclaredValidationKeys.GetKeys())
                    {
                        if (!this.items.ContainsKey(key.Key))
                        {
                            this.items.Add(key.Key, new DeclaredValidationInformation(this.manager, key.Value));
                        }
                    }
                }

                return this.items;
            }
        }

        public ICollection<string> Keys
        {
            get { return this.Items.Keys; }
        }

        public ICollection<IValidationInformation> Values
        {
            get { return this.Items.Values; }
        }

        public int Count
        {
            get { return this.Items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public IValidationInformation this[string key]
        {
            get { return this.Items[key]; }
            set { this.Items[key] = value; }
        }

        public void Add(string key, IValidationInformation value)
        {
            this.Items.Add(key, value);
        }

        public bool ContainsKey(string key)
        {
            return this.Items.ContainsKey(key);
        }

        public bool Remove(string key)
        {
            return this.Items.Remove(key);
        }

        public bool TryGetValue(string key, out IValidationInformation value)
        {
            return this.Items.TryGetValue(key, out value);
        }

        public void Add(KeyValuePair<string, IValidationInformation> item)
        {
            this.Add(item.Key, item.Value);
        }

        public void Clear()
        {
            this.Items.Clear();
        }

        public bool Contains(KeyValuePair<string, IValidationInformation> item)
        {
            return ((ICollection<KeyValuePair<string, IValidationInformation>>)this.Items).Contains(item);
        }

        public void CopyTo(KeyValuePair<string, IValidationInformation>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<string, IValidationInformation>>)this.Items).CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<string, IValidationInformation> item)
        {
            return ((ICollection<KeyValuePair<string, IValidationInformation>>)this.Items).Remove(item);
        }

        public IEnumerator<KeyValuePair<string, IValidationInformation>> GetEnumerator()
        {
            return this.Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
