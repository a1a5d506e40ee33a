/// <summary>
/// A pooled bullet; Move starts it flying once the shooter has placed it.
/// </summary>
public interface IBullet
{
    void Move();
}
