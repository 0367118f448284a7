using System;
using Packet;

/// <summary>
/// Contract for the scrolling message queue, with two kinds of listener: one that is only notified
/// and one that receives the message text.
/// </summary>
public interface IMarqueeModule
{	
	/// <summary>
	/// Gets the next message.
	/// </summary>
	/// <returns>The next message.</returns>
	MarqueeModule.MarqueeMessage GetNextMessage();

	/// <summary>
	/// Adds the message event.
	/// </summary>
	/// <param name="showEvent">Show event.</param>
	void AddMessageEvent(Action showEvent);

	/// <summary>
	/// Removes the message event.
	/// </summary>
	/// <param name="showEvent">Show event.</param>
	void RemoveMessageEvent(Action showEvent);

	/// <summary>
	/// Messages the count.
	/// </summary>
	/// <returns>The count.</returns>
	int MessageCount();

	/// <summary>
	/// Adds the marquees.
	/// </summary>
	/// <param name="marquees">Marquees.</param>
	void AddMarquees(Marquee[] marquees);

	/// <summary>
	/// Adds the message event now.
	/// </summary>
	/// <param name="messageEvent">Message event.</param>
	void AddMessageEventNow(Action<string> messageEvent);
	
	/// <summary>
	/// Removes the message event now.
	/// </summary>
	/// <param name="messageEvent">Message event.</param>
	void RemoveMessageEventNow(Action<string> messageEvent);

	/// <summary>
	/// Removes the message queue.
	/// </summary>
	void removeMsgQueue();

	/// <summary>
	/// Setups the ratio.
	/// </summary>
	/// <param name="ratio">Ratio.</param>
	void SetupRatio(float ratio);

	/// <summary>
	/// Ons the receive marquee packet bc.
	/// </summary>
	/// <param name="_packet">Packet.</param>
	void OnReceiveMarqueePacketBc(MarqueePacketBc _packet);

	/// <summary>
	/// Ons the refresh default marquee packet bc.
	/// </summary>
	/// <param name="_packet">Packet.</param>
	void OnRefreshDefaultMarqueePacketBc(RefreshDefaultMarqueePacketBc _packet);
} 
