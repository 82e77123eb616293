/*
 * Holds the server's extra data. AddListener clears it and subscribes to the SDK, removing the
 * handler first so repeated calls keep a single subscription. initExtraData answers at once once
 * data has arrived; otherwise it queues the callback until received calls every queued callback a
 * single time.
 */
using System;

/// <summary>
/// 服务器的额外数据（extra data）：等SDK回调后交给等待者
/// </summary>
public class ReadExtraJson
{
	private static string extraData;
	private static Action<string> waiting;

	public static void AddListener ()
	{
		extraData = null;
		waiting = null;
		RiseSdk.Instance.onReceiveServerExtra -= received;
		RiseSdk.Instance.onReceiveServerExtra += received;
	}

	private static void received (string data)
	{
		extraData = data;
		if (waiting != null) {
			Action<string> callbacks = waiting;
			waiting = null;
			callbacks (data);
		}
	}

	public static void initExtraData (Action<string> callback)
	{
		if (extraData != null) {
			callback (extraData);
		} else {
			waiting += callback;
		}
	}
}
