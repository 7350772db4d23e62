/*
 * Creates and starts the context in Awake, before any Start runs.
 */
using strange.extensions.context.impl;

public class MapEditorContextView : ContextView
{
    public MapEditorContextView()
    {
    }

    private void Awake()
    {
        context = new MapEditorContext(this);
        context.Start();
    }
}
