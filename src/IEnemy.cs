/// <summary>
/// Anything bullets and effects can hit.
/// </summary>
public interface IEnemy
{
    void Move(Enum.PATTERN pattern);
    void OnCollisionBullet(float attack, Enum.CONDITION c = Enum.CONDITION.NORMAL);
}
