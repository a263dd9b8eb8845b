/*
 * Settings module base: each fills in its keys and defaults, then reads the settings built from
 * them.
 */
using Common.Model;

namespace Common.Managers
{
    public abstract class ModelModule
    {
        protected internal ModelSettings settings { get; internal set; }

        public abstract void FillModelDescription(ModelDescription descriptions);

        public abstract void OnModelDownloaded();
    }
}
