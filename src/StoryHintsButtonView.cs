public class StoryHintsButtonView : WTFButtonView
{
}
