public class StoryHintButtonView : WTFButtonView
{
}
