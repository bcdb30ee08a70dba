/*
 * A concrete loading screen that initializes in Awake and starts loading its target scene in
 * Start.
 */
using Assets.Source.UI.Loading.Base;

public class Loading : BaseLoadingScreen {
    public void Awake() {
        initializeLoadingScreen();
    }

    public void Start()
    {
        base.loadScene(); 
    }
}
