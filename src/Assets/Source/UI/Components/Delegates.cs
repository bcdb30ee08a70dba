/*
 * Button callback signatures, taking one object or an array of objects.
 */
namespace Assets.Source.UI.Components
{
    public delegate void onButton(object param);
    public delegate void onButtonExt(object[] param);
    public delegate void onCancel(object param);
    public delegate void onConfirm(object param);
}
