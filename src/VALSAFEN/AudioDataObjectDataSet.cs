namespace VALSAFEN
{
	/// <summary>
	/// Music by the ID of the asset it plays for (a music asset, a map).
	/// </summary>
	public class AudioDataObjectDataSet : DataSet<AudioData>
	{
	}
}
