// The street map's selected street (CITYn = street n).
public enum CityStateID
{
	CITY0, CITY1, CITY2, CITY3, CITY4, CITY5, CITY6, CITY7, CITY8, CITY9, CITY10, CITY11, NOWHERE
}
