/// <summary>
/// PlayerPrefs中的状态值
/// </summary>
public enum Prefs
{
    Bought = 6//已购买
}
