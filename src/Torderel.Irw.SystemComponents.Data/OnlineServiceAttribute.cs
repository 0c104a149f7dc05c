using System;

namespace Torderel.Irw.SystemComponents.Data
{
    /// <summary>
    /// Marks a service of the data layer that works against the database server (online), as
    /// opposed to services that work without it. The statement service and the SQL data access
    /// service carry it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class OnlineServiceAttribute : Attribute
    {
    }
}
