namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    using System;
    using System.CodeDom.Compiler;
    using Torderel.Irw.Kernel;

    [GeneratedCode("Cockpit", "")]
    public interface IAccessRightInfo : IBaseObject
    {
        byte Access { get; set; }

        int? BerNr { get; set; }

        string ComputerName { get; set; }

        Guid ConnectionId { get; set; }

        short GroupId { get; set; }

        string LockObject { get; set; }

        int? MdtNr { get; set; }

        string NukoUserName { get; set; }

        byte Reject { get; set; }

        int? SessionId { get; set; }

        DateTime Time { get; set; }

        string UserName { get; set; }

        short Key { get; set; }

        string StringKey { get; set; }

        IAccessRightInfo Clone();

        IAccessRightInfo Copy();

        bool Equals(IAccessRightInfo obj);
    }
}
