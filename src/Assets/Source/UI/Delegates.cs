/*
 * Callback signature for panel events, with the panel as an object.
 */
namespace Assets.Source.UI
{
    public delegate void onPanel(object panel);
}
