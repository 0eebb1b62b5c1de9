// Stand-in for the add-in runtime's loader contract (Microsoft.VisualStudio.Tools.Applications.Runtime): the
// attribute that marks an add-in's startup class, the entry points a host calls on it, and the cached-data host.
using System;
using Microsoft.Office.Core;

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
        public StartupObjectAttribute(int index)
        {
        }
    }

    /// <summary>What the host calls on an add-in, in this order: Initialize, InitializeDataBindings,
    /// CreateRibbonExtensibilityObject, FinishInitialization; OnShutdown when it unloads.</summary>
    public interface IEntryPoint
    {
        void Initialize();

        void InitializeDataBindings();

        IRibbonExtensibility CreateRibbonExtensibilityObject();

        void FinishInitialization();

        void OnShutdown();
    }

    public interface ICachedDataProvider
    {
        bool IsCacheInitialized { get; }

        void FillCachedData(object hostItem);

        void StartCaching(object hostItem, string memberName);

        void StopCaching(object hostItem, string memberName);

        bool IsCached(object hostItem, string memberName);

        bool NeedsFill(object hostItem, string memberName);
    }
}
