/*
 * Contract for a vehicle module: initialized once, then updated with each Controls.
 */
using Assets.Source.InputControl.Base;

namespace Assets.Source.Vehicles.Modules
{
    public interface IModule
    {
        void initializeModule();
        void updateModule(Controls controls);
    }
}
