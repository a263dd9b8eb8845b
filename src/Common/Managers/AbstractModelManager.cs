using Common.Model;
using System.Collections.Generic;

namespace Common.Managers
{
    /// <summary>
    /// Settings model made of modules. On waking it builds the modules, lets each describe its
    /// keys, and gives each its settings. No settings server is in reach, so the described
    /// defaults stand.
    /// </summary>
    public abstract class AbstractModelManager : Manager
    {
        protected abstract int modelVersion { get; }

        protected abstract List<ModelModule> ConstructModelModules();

        protected virtual void Awake()
        {
            List<ModelModule> modules = ConstructModelModules();

            foreach (var module in modules)
            {
                var description = new ModelDescription();
                module.FillModelDescription(description);
                module.settings = new ModelSettings(description);
            }

            foreach (var module in modules)
            {
                module.OnModelDownloaded();
            }
        }
    }
}
