/*
 * Turns the error and exception results of an operation into a chain of plain inner exceptions,
 * one per result, nested in the order given.
 */
namespace Torderel.Irw.Workflow.Client
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Torderel.Framework.ServiceBus.Crosscut;

    public class EnqueueWorkflowException : Exception
    {
        public EnqueueWorkflowException(string message, IEnumerable<Result> results)
            : base(message, CreateInnerExceptions(results.Where(e => e.ResultType == ResultType.Error || e.ResultType == ResultType.Exception)))
        {
        }

        private static Exception CreateInnerExceptions(IEnumerable<Result> results)
        {
            var resultArray = results as EnqueueOperationResult[] ?? results.ToArray();
            if (resultArray.Length == 0)
            {
                // No failing results leaves the exception with no inner exception.
                return null;
            }

            // Recursing on the rest nests later messages inside earlier ones: messages A, B give
            // Exception(A) with inner Exception(B).
            var inner = CreateInnerExceptions(resultArray.Skip(1));
            if (inner == null)
            {
                return new Exception(resultArray[0].ResultMessage);
            }

            return new Exception(resultArray[0].ResultMessage, inner);
        }
    }
}
