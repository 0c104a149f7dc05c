namespace Torderel.Irw.SystemComponents.AppFrame.Interface;

using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;

/// <summary>
/// Manages the creation/start of UseCaseWorkItems.
/// </summary>
public interface IUseCaseStartManager
{
    /// <summary>
    /// Create and start a new UseCase.
    /// </summary>
    /// <param name="starterWorkItem">The WorkItem initiate creation of the UseCase. Just required the initialise the UseCasePrivateInstance.</param>
    /// <param name="useCaseActionKey">The ActionKey of the UseCase to create and start.</param>
    WorkItem StartUseCase( WorkItem starterWorkItem, string useCaseActionKey );

    /// <summary>
    /// Create and start a new UseCase.
    /// </summary>
    /// <param name="starterWorkItem">The WorkItem initiate creation of the UseCase. Just required the initialise the UseCasePrivateInstance.</param>
    /// <param name="useCaseActionKey">The ActionKey of the UseCase to create and start.</param>
    /// <param name="actionParam">The WorkItemBaseActionParam required to execute the UseCase.</param>
    WorkItem StartUseCase( WorkItem starterWorkItem, string useCaseActionKey, WorkItemBaseActionParam actionParam );
}
