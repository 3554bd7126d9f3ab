using System;

/// <summary>
/// The second traffic car: Car1AIScript's driving, under its own name for PlayerCar_Script's pool.
/// </summary>
[Serializable]
public class Car2AIScript : Car1AIScript
{
}
