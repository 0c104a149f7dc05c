/*
 * Declares storage for StoryboardItem roots keyed by a string token: store, fetch by token or by
 * predicate expression, list all, delete one, and clear.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Torderel.Irw.Workflow
{
    public interface IWorkflowStore
    {
        void Clear();
        void Delete(string token);
        StoryboardItem Get(string token);
        IEnumerable<StoryboardItem> Get(Expression<Func<StoryboardItem, bool>> selector);
        IEnumerable<StoryboardItem> GetAll();
        void Put(StoryboardItem root, string token);
    }
}
