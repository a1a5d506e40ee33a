/// <summary>
/// Tuning constants and service ids.
/// </summary>
public class Value
{
    public const float WORLD_SCALE = 1f;
    public const float MAKE_ENEMY_TIME = 2f;
    public const float UNIT_SHOOT_TIME = 0.2f;
    public const float SUBUNIT_SHOOT_TIME = 0.5f;
    public const float ITEM_ROTATE_SPEED = 100f;
    public const float UNIT_ROTATE_SPEED = 10f;

    // Placeholders for the store and game-service ids.
    public const string LEADERBOARD_ID = "leaderboard_best_score";
    public const string MARKET_ANDROID_ID = "com.example.game";
}
