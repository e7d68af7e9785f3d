namespace Analytics
{
/// <summary>
/// Game player's gender.
/// </summary>
public enum UserGender
{
		/// <summary>
		/// None is 0, so an unset UserGender reads as None.
		/// </summary>
		None,
	
		Male,
	
		Female
}
}
