/// <summary>
/// Game type.
/// </summary>
public enum AppType
{
	/// <summary>
	/// Определяет, что игра поддерживается для Google Play или iTunes с платными позициями и бесперерывной трансляцией рекламы
	/// </summary>
	GooglePlay_iOsFree,
	
	/// <summary>
	/// Определяет, что игра поддерживается для Amazon AppStore или iTunes с полностью платными позициями с выключенной рекламой или с платными событиями
	/// </summary>
	Amazon_iOsFull

}
