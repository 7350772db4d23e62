public class StoryHintsButtonMediator : ButtonMediator<StoryHintsButtonView>
{
}
