/*
 * Interface with one parameterless method, updateTilesModule, for implementers to define.
 */
namespace Assets.Source.TileControl.Base
{
    public interface ITilesModule
    {
        void updateTilesModule();
    }
}
