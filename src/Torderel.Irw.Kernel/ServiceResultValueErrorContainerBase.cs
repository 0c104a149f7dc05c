namespace Torderel.Irw.Kernel
{
    using Torderel.Framework.Validation;

    /// <summary>
    /// A service result that carries the validation errors of the call.
    /// </summary>
    public interface IServiceResultErrorContainer
    {
        /// <summary>Gets the validation errors; empty when the call succeeded.</summary>
        IValidationResultCollection ErrorContainer { get; }
    }

    /// <summary>
    /// The value a service hands back together with the validation errors of the call.
    /// </summary>
    /// <typeparam name="T">Type of the value.</typeparam>
    public class ServiceResultValueErrorContainerBase<T> : ServiceResultValueBase<T>, IServiceResultErrorContainer
    {
        /// <summary>
        /// A result without a value yet and without errors.
        /// </summary>
        /// <param name="validationManager">Creates the error collection.</param>
        public ServiceResultValueErrorContainerBase(IValidationManager validationManager)
        {
            this.ErrorContainer = validationManager.CreateNewValidationResultCollection();
        }

        /// <summary>
        /// A result with the value and without errors.
        /// </summary>
        /// <param name="validationManager">Creates the error collection.</param>
        /// <param name="value">The value.</param>
        public ServiceResultValueErrorContainerBase(IValidationManager validationManager, T value)
            : this(validationManager)
        {
            this.Value = value;
        }

        /// <inheritdoc />
        public IValidationResultCollection ErrorContainer { get; private set; }
    }
}
