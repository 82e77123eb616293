[System.Serializable]
public class HSVSettings
{
}
