/// <summary>
/// Raised by a damageable object when it is destroyed; the argument is the object itself.
/// </summary>
public delegate void ObjectDestroyed(IDamageable obj);
