/// <summary>
/// The game's named states, nested so callers write Enum.SCENE.GAME and so on.
/// </summary>
public class Enum
{
    // MAIN comes first: it is the default while the first scene builds the pools.
    public enum SCENE { MAIN, LOADING, SELECT, GAME }

    public enum GAME { AVOID, SHOOTING }

    // Bullet and sub unit kinds; the names match the upgrade rows and the sub unit prefabs.
    public enum UPGRADE { NORMAL, CHAIN, GUIDE, NOCKBACK, SPLASH }

    // What a hit does besides damage.
    public enum CONDITION { NORMAL, CHAIN, KNOCKBACK }

    // Enemy movement patterns.
    public enum PATTERN { NORMAL, ROTATE, GUN, CONGESTION, SELECT, DEFENSE, BIG }

    // Active is the default, so the joystick works.
    public enum UNIT { Active }

    public enum BUTTON { NotTouch, Touch }
}
