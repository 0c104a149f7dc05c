using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization;
using Torderel.Framework.EventModel;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.StateModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.ObjectBuilder
{
    /// <summary>
    /// Builds objects into work items. A type for which a generated zero reflection provider
    /// exists is built by that provider; any other type by reflection: the [InjectionConstructor]
    /// (or the only / parameterless constructor) is called with its parameters filled, properties
    /// marked with a <see cref="ParameterAttribute"/> ([ServiceDependency], [CreateNew], [State])
    /// are set, [EventPublication] events and [EventSubscription] methods are wired to the event
    /// topics, [StateChanged] methods to the work item's state, and [InjectionMethod]s are called.
    /// An on-demand service whose construction asks for the service itself (its own constructor, as
    /// the programme settings service does, or the constructor of a service it asks for, as the shell
    /// manager and the configuration manager do) receives the object under construction: the object
    /// is allocated first and its constructor then runs on it. Only an object whose class is registered
    /// by [Service] as exactly the service asked for is handed out so; any other missing service stays an error.
    /// </summary>
    public class Builder
    {
        private const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The objects whose constructors run on this thread, innermost last.</summary>
        [ThreadStatic]
        private static List<object> constructing;

        private static readonly Dictionary<Assembly, List<Func<Type, IZeroReflectionProvider>>> OptimizersByAssembly = new Dictionary<Assembly, List<Func<Type, IZeroReflectionProvider>>>();

        private static Type[] strategyTypes;

        private readonly List<IBuilderStrategy> strategies = new List<IBuilderStrategy>();

        /// <summary>
        /// Creates a builder with the further build steps of the framework: every
        /// <see cref="IBuilderStrategy"/> class of this assembly that has a public parameterless
        /// constructor.
        /// </summary>
        public Builder()
        {
            foreach (Type type in StrategyTypes())
            {
                this.strategies.Add((IBuilderStrategy)Activator.CreateInstance(type));
            }
        }

        /// <summary>Gets the further build steps run for every object.</summary>
        public IList<IBuilderStrategy> Strategies
        {
            get { return this.strategies; }
        }

        #region BuildUp / TearDown

        /// <summary>
        /// Builds an object of <paramref name="typeToBuild"/> (or completes
        /// <paramref name="existing"/>) in <paramref name="workItem"/>. A singleton is registered
        /// in the work item's locator under type and id; building it again returns that object.
        /// </summary>
        public object BuildUp(WorkItem workItem, Type typeToBuild, object existing, string id, bool singleton)
        {
            if (typeToBuild == null)
            {
                throw new ArgumentNullException("typeToBuild");
            }

            BuilderContext context = new BuilderContext(this, workItem == null ? new Locator() : workItem.Locator, workItem, singleton);
            IZeroReflectionProvider provider = GetZeroReflectionProvider(typeToBuild);
            object result = provider != null
                ? provider.BuildUp(context, typeToBuild, existing, id)
                : this.ReflectionBuildUp(context, typeToBuild, existing, id);

            WorkItem root = result as WorkItem;
            if (context.RootInitializationRequested && root != null && root.Parent == null)
            {
                root.InitializeRootWorkItem(this);
            }

            return result;
        }

        /// <summary>
        /// Undoes the wiring of <see cref="BuildUp"/>: the object's publications, subscriptions
        /// and state handlers are removed and <see cref="IBuilderAware.OnTearingDown"/> is called.
        /// </summary>
        public object TearDown(WorkItem workItem, object item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            BuilderContext context = new BuilderContext(this, workItem.Locator, workItem, false);
            IZeroReflectionProvider provider = GetZeroReflectionProvider(item.GetType());
            if (provider != null)
            {
                provider.TearDown(context, item, item.GetType());
            }
            else
            {
                ZeroReflectionHelper.HandleObjectBuiltNotification(context, item, true);
                IBuilderAware aware = item as IBuilderAware;
                if (aware != null)
                {
                    aware.OnTearingDown();
                }

            }

            workItem.EventTopics.RemoveAll(item);
            workItem.State.RemoveHandlers(item);
            WorkItem itemAsWorkItem = item as WorkItem;
            if (itemAsWorkItem != null)
            {
                itemAsWorkItem.State.RemoveHandlers(item);
            }

            return item;
        }

        /// <summary>Runs the further build steps for an object built or torn down.</summary>
        internal void RunStrategies(IBuilderContext context, object item, string id, bool tearDown)
        {
            foreach (IBuilderStrategy strategy in this.strategies.ToArray())
            {
                if (tearDown)
                {
                    strategy.TearDown(context, item);
                }
                else
                {
                    strategy.BuildUp(context, item, id);
                }
            }
        }

        #endregion

        #region Zero reflection providers

        /// <summary>
        /// Gets the generated provider for the type from the ZeroReflectionOptimizer classes of
        /// the program, or null when none builds it.
        /// </summary>
        public static IZeroReflectionProvider GetZeroReflectionProvider(Type type)
        {
            foreach (Assembly assembly in new[] { typeof(Builder).Assembly, type.Assembly })
            {
                foreach (Func<Type, IZeroReflectionProvider> optimizer in Optimizers(assembly))
                {
                    IZeroReflectionProvider provider = optimizer(type);
                    if (provider != null)
                    {
                        return provider;
                    }
                }
            }

            return null;
        }

        private static Type[] StrategyTypes()
        {
            if (strategyTypes == null)
            {
                List<Type> found = new List<Type>();
                foreach (Type type in LoadableTypes(typeof(Builder).Assembly))
                {
                    if (type != null && !type.IsAbstract && typeof(IBuilderStrategy).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                    {
                        found.Add(type);
                    }
                }

                strategyTypes = found.ToArray();
            }

            return strategyTypes;
        }

        private static Type[] LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types;
            }
        }

        private static List<Func<Type, IZeroReflectionProvider>> Optimizers(Assembly assembly)
        {
            lock (OptimizersByAssembly)
            {
                List<Func<Type, IZeroReflectionProvider>> optimizers;
                if (!OptimizersByAssembly.TryGetValue(assembly, out optimizers))
                {
                    optimizers = new List<Func<Type, IZeroReflectionProvider>>();
                    foreach (Type candidate in LoadableTypes(assembly))
                    {
                        if (candidate == null || candidate.Name != "ZeroReflectionOptimizer")
                        {
                            continue;
                        }

                        MethodInfo method = candidate.GetMethod("GetZeroReflectionProvider", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(Type) }, null);
                        if (method != null && method.ReturnType == typeof(IZeroReflectionProvider))
                        {
                            optimizers.Add((Func<Type, IZeroReflectionProvider>)Delegate.CreateDelegate(typeof(Func<Type, IZeroReflectionProvider>), method));
                        }
                    }

                    OptimizersByAssembly.Add(assembly, optimizers);
                }

                return optimizers;
            }
        }

        #endregion

        #region Reflection build

        private object ReflectionBuildUp(BuilderContext context, Type typeToBuild, object existing, string id)
        {
            DependencyResolutionLocatorKey key = new DependencyResolutionLocatorKey(typeToBuild, id);
            if (context.IsSingleton && context.Locator.Contains(key, SearchMode.Local))
            {
                return context.Locator.Get(key, SearchMode.Local);
            }

            object item = existing ?? this.Construct(context, typeToBuild);
            if (context.IsSingleton)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, item, id);
            }

            WorkItem itemAsWorkItem = item as WorkItem;
            if (itemAsWorkItem != null && context.WorkItem != null)
            {
                ZeroReflectionHelper.HandleWorkItemParentInitialization(context, typeToBuild, id, context.WorkItem, itemAsWorkItem);
            }

            this.InjectProperties(context, item);
            if (itemAsWorkItem != null)
            {
                itemAsWorkItem.InitializeWorkItem();
            }

            WorkItem scope = itemAsWorkItem ?? context.WorkItem;
            if (scope != null)
            {
                WireEventsAndState(item, scope);
            }

            this.CallInjectionMethods(context, item);
            if (itemAsWorkItem != null && itemAsWorkItem.Parent == null)
            {
                ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
            }

            IBuilderAware aware = item as IBuilderAware;
            if (aware != null)
            {
                aware.OnBuiltUp(id);
            }

            ZeroReflectionHelper.HandleObjectBuiltNotification(context, item, false);
            return item;
        }

        private object Construct(BuilderContext context, Type type)
        {
            if (type.IsAbstract || type.IsInterface)
            {
                throw new ArgumentException(string.Format("The type {0} cannot be built: it is abstract.", type), "type");
            }

            ConstructorInfo chosen = null;
            ConstructorInfo[] constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (ConstructorInfo constructor in constructors)
            {
                if (constructor.IsDefined(typeof(InjectionConstructorAttribute), false))
                {
                    chosen = constructor;
                    break;
                }
            }

            if (chosen == null)
            {
                ConstructorInfo[] publicConstructors = type.GetConstructors();
                chosen = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
                    ?? (publicConstructors.Length == 1 ? publicConstructors[0] : null);
            }

            if (chosen == null)
            {
                throw new ArgumentException(string.Format("The type {0} has no constructor the builder can use.", type), "type");
            }

            if (constructing == null)
            {
                constructing = new List<object>();
            }

            object instance = FormatterServices.GetUninitializedObject(type);
            constructing.Add(instance);
            try
            {
                Invoke(() => chosen.Invoke(instance, this.ResolveParameters(context, chosen.GetParameters())));
            }
            finally
            {
                constructing.RemoveAt(constructing.Count - 1);
            }

            return instance;
        }

        /// <summary>
        /// The innermost object whose constructor runs on this thread and that is built as the service
        /// <paramref name="serviceType"/> (its class is registered as that service by [Service]); null for none.
        /// </summary>
        private static object ConstructingOf(Type serviceType)
        {
            return constructing == null ? null : constructing.FindLast(item => IsServiceOf(item.GetType(), serviceType));
        }

        /// <summary>Tells whether <paramref name="type"/> carries a [Service] attribute that registers it as <paramref name="serviceType"/>.</summary>
        private static bool IsServiceOf(Type type, Type serviceType)
        {
            foreach (ServiceAttribute attribute in type.GetCustomAttributes(typeof(ServiceAttribute), false))
            {
                if ((attribute.RegisterAs ?? type) == serviceType)
                {
                    return true;
                }
            }

            return false;
        }

        private object[] ResolveParameters(BuilderContext context, ParameterInfo[] parameters)
        {
            object[] values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                ParameterAttribute attribute = (ParameterAttribute)Attribute.GetCustomAttribute(parameters[i], typeof(ParameterAttribute), true);
                try
                {
                    values[i] = attribute != null
                        ? attribute.CreateParameter(parameters[i].ParameterType).GetValue(context)
                        : this.ResolveUnmarked(context, parameters[i].ParameterType);
                }
                catch (ServiceMissingException)
                {
                    // A service asked for while its own constructor runs further up (a cycle) is
                    // the object under construction. Any other missing service is an error.
                    values[i] = ConstructingOf(parameters[i].ParameterType);
                    if (values[i] == null)
                    {
                        throw;
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// A parameter without attribute gets the service of its type, else the object of its type
        /// in the locator, else a new object when the type can be built.
        /// </summary>
        private object ResolveUnmarked(BuilderContext context, Type type)
        {
            object value = context.WorkItem == null ? null : context.WorkItem.Services.Get(type);
            if (value == null)
            {
                value = context.Locator.Get(new DependencyResolutionLocatorKey(type, null), SearchMode.Up);
            }

            if (value == null && type.IsClass && !type.IsAbstract && type != typeof(string) && !type.IsArray)
            {
                value = this.BuildUp(context.WorkItem, type, null, null, false);
            }

            return value;
        }

        private void InjectProperties(BuilderContext context, object item)
        {
            foreach (PropertyInfo property in item.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (property.GetIndexParameters().Length > 0)
                {
                    continue;
                }

                ParameterAttribute attribute = (ParameterAttribute)Attribute.GetCustomAttribute(property, typeof(ParameterAttribute), true);
                MethodInfo setter = attribute == null ? null : property.GetSetMethod(true);
                if (setter != null)
                {
                    object value;
                    try
                    {
                        value = attribute.CreateParameter(property.PropertyType).GetValue(context);
                    }
                    catch (ServiceMissingException)
                    {
                        // The service whose constructor runs further up (a cycle): the object under construction.
                        value = ConstructingOf(property.PropertyType);
                        if (value == null)
                        {
                            throw;
                        }
                    }

                    Invoke(() => setter.Invoke(item, new[] { value }));
                }
            }
        }

        private static void WireEventsAndState(object item, WorkItem scope)
        {
            for (Type type = item.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (EventInfo eventInfo in type.GetEvents(InstanceMembers))
                {
                    foreach (EventPublicationAttribute attribute in eventInfo.GetCustomAttributes(typeof(EventPublicationAttribute), true))
                    {
                        scope.EventTopics[attribute.Topic].AddPublication(item, eventInfo.Name, scope, attribute.Scope);
                    }
                }
            }

            foreach (MethodInfo method in MostDerivedMethods(item.GetType()))
            {
                foreach (EventSubscriptionAttribute attribute in method.GetCustomAttributes(typeof(EventSubscriptionAttribute), true))
                {
                    scope.EventTopics[attribute.Topic].AddSubscription(item, method, scope, attribute.ThreadOption);
                }

                foreach (StateChangedAttribute attribute in method.GetCustomAttributes(typeof(StateChangedAttribute), true))
                {
                    scope.State.AddHandler(item, method, attribute.StateKey, attribute.ThreadOption);
                }
            }
        }

        private void CallInjectionMethods(BuilderContext context, object item)
        {
            foreach (MethodInfo method in MostDerivedMethods(item.GetType()))
            {
                if (method.IsDefined(typeof(InjectionMethodAttribute), true))
                {
                    object[] arguments = this.ResolveParameters(context, method.GetParameters());
                    Invoke(() => method.Invoke(item, arguments));
                }
            }
        }

        /// <summary>
        /// Gets the instance methods of the type and its bases, an overridden method only once
        /// (in its most derived form; its attributes include those of the base declaration).
        /// </summary>
        private static List<MethodInfo> MostDerivedMethods(Type type)
        {
            List<MethodInfo> methods = new List<MethodInfo>();
            HashSet<MethodInfo> seen = new HashSet<MethodInfo>();
            for (Type current = type; current != null && current != typeof(object); current = current.BaseType)
            {
                foreach (MethodInfo method in current.GetMethods(InstanceMembers))
                {
                    if (seen.Add(method.GetBaseDefinition()))
                    {
                        methods.Add(method);
                    }
                }
            }

            return methods;
        }

        private static object Invoke(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException ?? ex).Throw();
                throw;
            }
        }

        #endregion
    }
}
