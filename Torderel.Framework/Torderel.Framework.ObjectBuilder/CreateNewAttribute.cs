using System;

namespace Torderel.Framework.ObjectBuilder
{
    /// <summary>
    /// Asks the builder for a new object of the member's type, built in the same work item, for
    /// every object that is built.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class CreateNewAttribute : ParameterAttribute
    {
        /// <inheritdoc/>
        public override IParameter CreateParameter(Type memberType)
        {
            return new CreateNewParameter(memberType);
        }

        private sealed class CreateNewParameter : IParameter
        {
            private readonly Type type;

            public CreateNewParameter(Type type)
            {
                this.type = type;
            }

            public Type GetParameterType(IBuilderContext context)
            {
                return this.type;
            }

            public object GetValue(IBuilderContext context)
            {
                return context.Builder.BuildUp(context.WorkItem, this.type, null, null, false);
            }
        }
    }
}
