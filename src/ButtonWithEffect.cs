/// <summary>
/// Plays the shared click particle effect at the button's position before the base touch-down
/// handling runs.
/// </summary>
public class ButtonWithEffect : ButtonWithEvent
{
    public override void OnTouchDown()
    {
        ButtonClickEffect.EmitAt(transform.position);
        base.OnTouchDown();
    }
}
