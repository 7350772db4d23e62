public class StoryHintButtonMediator : ButtonMediator<StoryHintButtonView>
{
}
