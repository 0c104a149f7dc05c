using System;

namespace Torderel.Framework.ObjectBuilder
{
    /// <summary>
    /// A generated builder for one type: it does what the reflection builder would do, without
    /// reflection. The generated optimizer classes hand them out per type.
    /// </summary>
    public interface IZeroReflectionProvider
    {
        /// <summary>Builds (or completes <paramref name="alreadyExisting"/>) an object of the type.</summary>
        object BuildUp(IBuilderContext context, Type typeToBuild, object alreadyExisting, string idToBuild);

        /// <summary>Undoes the wiring of <see cref="BuildUp"/>.</summary>
        object TearDown(IBuilderContext context, object item, Type type);
    }
}
