namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    using System.Globalization;

    using Torderel.Framework.Security.DataObjectLocking;
    using Torderel.Irw.Kernel;

    /// <summary>
    /// Describes the cost accounting system of a client of a consultant for a rights check.
    /// </summary>
    public class ContextKostDescriptor : DescriptorBase
    {
        /// <summary>
        /// Initializes a new instance for the context.
        /// </summary>
        /// <param name="role">The function (role) checked.</param>
        /// <param name="context">Consultant, client and cost accounting system.</param>
        public ContextKostDescriptor(string role, Context context)
            : base(role)
        {
            this.SetNewContext(role, context);
        }

        /// <summary>
        /// Describes the cost accounting system of another context.
        /// </summary>
        /// <param name="role">The function (role) checked.</param>
        /// <param name="context">Consultant, client and cost accounting system.</param>
        public void SetNewContext(string role, Context context)
        {
            this.SetNewContext(role, new[]
            {
                context.Consult.ToString("d7", CultureInfo.InvariantCulture),
                context.Client.ToString("d5", CultureInfo.InvariantCulture),
                context.KostSystemUi.ToString(CultureInfo.InvariantCulture)
            });
        }
    }

    /// <summary>
    /// Describes the financial year (by its first day) of a client of a consultant for a rights check.
    /// </summary>
    public class ContextWjBeginDescriptor : DescriptorBase
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="role">The function (role) checked.</param>
        /// <param name="consult">The consultant.</param>
        /// <param name="client">The client.</param>
        /// <param name="wjBegin">The first day of the financial year (yyyymmdd).</param>
        public ContextWjBeginDescriptor(string role, int consult, int client, int wjBegin)
            : base(role)
        {
            this.SetNewContext(role, consult, client, wjBegin);
        }

        /// <summary>
        /// Describes the financial year of another context.
        /// </summary>
        /// <param name="role">The function (role) checked.</param>
        /// <param name="context">Consultant, client and financial year.</param>
        public void SetNewContext(string role, Context context)
        {
            this.SetNewContext(role, context.Consult, context.Client, context.WjBegin);
        }

        private void SetNewContext(string role, int consult, int client, int wjBegin)
        {
            this.SetNewContext(role, new[]
            {
                consult.ToString("d7", CultureInfo.InvariantCulture),
                client.ToString("d5", CultureInfo.InvariantCulture),
                wjBegin.ToString("d8", CultureInfo.InvariantCulture)
            });
        }
    }
}
