// The game's languages, named as the upper-cased English names (Enum.Parse of the saved name).
public enum Languages
{
	ENGLISH, CHINESE, GERMAN, SPANISH, FRENCH, INDONESIAN, ITALIAN, JAPANESE, KOREAN, PORTUGUESE, RUSSIAN
}
