/*
 * Keeps the car list from the server's extra data: ParseAB_CarJsonData replaces it with the items
 * of the cars array, or with an empty list when there is no such array.
 */
using System.Collections.Generic;

/// <summary>
/// 服务器额外数据里的AB包车辆列表
/// </summary>
public class newAbCarMag
{
	public List<JSONObject> cars = new List<JSONObject> ();
	private static newAbCarMag _instance;

	public static newAbCarMag Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new newAbCarMag();
			}
			return _instance;
		}
	}

	public void ParseAB_CarJsonData(string extraData)
	{
		JSONObject carArray = new JSONObject(extraData, -2, false, false)["cars"];
		cars = carArray != null ? carArray.list : new List<JSONObject>();
	}
}
