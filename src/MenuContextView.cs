/*
 * Creates the menu context in Awake and starts it in Start.
 */
using strange.extensions.context.impl;

public class MenuContextView : ContextView
{
	void Awake()
	{
		context = new MenuContext(this);
	}

	void Start()
	{
		context.Start();
	}
}
