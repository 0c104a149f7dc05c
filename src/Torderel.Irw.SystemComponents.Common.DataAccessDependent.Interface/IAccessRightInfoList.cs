namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    using System.CodeDom.Compiler;
    using Torderel.Irw.Kernel;

    [GeneratedCode("Cockpit", "")]
    public interface IAccessRightInfoList : IExtendedMappedDataObjectList<IAccessRightInfo>, IExtendedMappedDataObjectList, IBaseList, ITemporalDataVersionized
    {
        IAccessRightInfo NewAccessRightInfo();

        IAccessRightInfoList Clone();

        IAccessRightInfoList Copy();

        bool Equals(IAccessRightInfoList obj);
    }
}
