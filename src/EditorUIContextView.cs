/*
 * Creates the UI context in Awake and starts it later, in Start.
 */
using strange.extensions.context.impl;

public class EditorUIContextView : ContextView
{
    public EditorUIContextView()
    {

    }

    private void Awake()
    {
        context = new EditorUIContext(this);
    }

    private void Start()
    {
        context.Start();
    }


}
