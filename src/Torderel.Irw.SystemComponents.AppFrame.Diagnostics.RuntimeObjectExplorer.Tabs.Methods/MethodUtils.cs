using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Methods
{
    #region MethodUtils
    /// <summary>
    /// Reflection helpers of the runtime object explorer: the method rows of an object and the
    /// texts that describe methods and fields.
    /// </summary>
    internal static class MethodUtils
    {
        /// <summary>
        /// Every declared method of the object's type and of its base types, one row each. Depth 1 is
        /// the runtime type, 2 its base type and so on; property accessors, event accessors,
        /// operators and open generic methods are left out, since they cannot be invoked as shown.
        /// </summary>
        public static PropertyDescriptorCollection GetMethodProperties(object component)
        {
            List<PropertyDescriptor> rows = new List<PropertyDescriptor>();
            HashSet<string> names = new HashSet<string>();
            int depth = 1;

            for (Type type = component.GetType(); type != null; type = type.BaseType, depth++)
            {
                MethodInfo[] methods = type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
                foreach (MethodInfo method in methods.OrderBy(m => m.Name, StringComparer.Ordinal))
                {
                    if (method.IsSpecialName || method.ContainsGenericParameters)
                    {
                        continue;
                    }

                    MethodPropertyDescriptor row = new MethodPropertyDescriptor(component, method, type, depth);

                    // Overrides repeat a signature of a base type; the most derived one is kept.
                    if (names.Add(row.Name))
                    {
                        rows.Add(row);
                    }
                }
            }

            return new PropertyDescriptorCollection(rows.ToArray());
        }

        /// <summary>
        /// The method as declared, e.g. "public static Int32 Parse(String s)".
        /// </summary>
        public static string GetMethodSignature(MethodInfo method)
        {
            return GetMethodAccess(method) + (method.IsStatic ? " static " : " ") + method.ReturnType.Name + " " + method.Name + "(" + GetParameterList(method) + ")";
        }

        /// <summary>
        /// The parameters as "Type name" pairs separated by commas, e.g. "Object sender, EventArgs e".
        /// </summary>
        public static string GetParameterList(MethodInfo method)
        {
            return string.Join(", ", method.GetParameters().Select(p => p.ParameterType.Name + " " + p.Name).ToArray());
        }

        /// <summary>
        /// The access modifier of a method, e.g. "protected internal".
        /// </summary>
        public static string GetMethodAccess(MethodBase method)
        {
            return GetAccess(method.IsPublic, method.IsPrivate, method.IsFamily, method.IsAssembly, method.IsFamilyOrAssembly, method.IsFamilyAndAssembly);
        }

        /// <summary>
        /// The access modifier of a field, e.g. "private".
        /// </summary>
        public static string GetFieldAccess(FieldInfo field)
        {
            return GetAccess(field.IsPublic, field.IsPrivate, field.IsFamily, field.IsAssembly, field.IsFamilyOrAssembly, field.IsFamilyAndAssembly);
        }

        private static string GetAccess(bool isPublic, bool isPrivate, bool isFamily, bool isAssembly, bool isFamilyOrAssembly, bool isFamilyAndAssembly)
        {
            if (isPublic)
            {
                return "public";
            }

            if (isFamilyOrAssembly)
            {
                return "protected internal";
            }

            if (isFamilyAndAssembly)
            {
                return "private protected";
            }

            if (isFamily)
            {
                return "protected";
            }

            if (isAssembly)
            {
                return "internal";
            }

            return isPrivate ? "private" : string.Empty;
        }
    }
    #endregion MethodUtils
}
