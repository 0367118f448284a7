using System;
using System.Collections.Generic;
using Packet;

/// <summary>
/// Contract for the gacha machines: machine list, version checks, packet merges, double and sale
/// events, free draws, charts and draw counts.
/// </summary>
public interface IKachaService 
{
  /// <summary>
  /// Gets the kacha list.
  /// </summary>
  /// <returns>The kacha list.</returns>
  List<KachaDetail> GetKachaList();

  /// <summary>
  /// Gets the kacha version.
  /// </summary>
  /// <returns>The kacha version.</returns>
  int GetKachaVersion();

  /// <summary>
  /// Checks the first topup status.
  /// </summary>
  /// <returns><c>true</c>, if first topup status was checked, <c>false</c> otherwise.</returns>
  bool IsFirstTopupStatus();

  /// <summary>
  /// Determines whether this instance has specail kacha.
  /// </summary>
  /// <returns><c>true</c> if this instance has specail kacha; otherwise, <c>false</c>.</returns>
  bool HasSpecailKacha();

  /// <summary>
  /// Merges the kacha init packet.
  /// </summary>
  /// <param name="kachaInitPacket">Kacha init packet.</param>
  void MergeKachaInitPacket(KachaInitPacket kachaInitPacket);

  /// <summary>
  /// Merges the kacha version check packet res.
  /// </summary>
  /// <param name="kachaVerCheckPacketRes">Kacha ver check packet res.</param>
  void MergeKachaVerCheckPacketRes(KachaVerCheckPacketRes kachaVerCheckPacketRes);

  /// <summary>
  /// Merges the kacha get data packet res.
  /// </summary>
  /// <param name="kachaGetDataPacketRes">Kacha get data packet res.</param>
  void MergeKachaGetDataPacketRes(KachaGetDataPacketRes kachaGetDataPacketRes);

  /// <summary>
  /// Merges the kacha packet res.
  /// </summary>
  /// <param name="kachaPacketRes">Kacha packet res.</param>
  /// <param name="kachaType">Kacha type.</param>
  void MergeKachaPacketRes(KachaPacketRes kachaPacketRes, int kachaType);
 
  /// <summary>
  /// Determines whether this instance is double acitve time the specified kachaType.
  /// </summary>
  /// <returns><c>true</c> if this instance is double acitve time the specified kachaType; otherwise, <c>false</c>.</returns>
  /// <param name="kachaType">Kacha type.</param>
  bool IsDoubleActiveTime(int kachaType);
 
  /// <summary>
  /// Gets the double activity now.
  /// </summary>
  /// <returns>The double activity now.</returns>
  /// <param name="kachaType">Kacha type.</param>
  KachaDoubleActivity GetDoubleActivityNow(int kachaType);
 
  /// <summary>
  /// Determines whether this instance is sale acitve time the specified kachaType.
  /// </summary>
  /// <returns><c>true</c> if this instance is sale acitve time the specified kachaType; otherwise, <c>false</c>.</returns>
  /// <param name="kachaType">Kacha type.</param>
  bool IsSaleActiveTime(int kachaType);
 
  /// <summary>
  /// Gets the sale active.
  /// </summary>
  /// <returns>The sale active.</returns>
  /// <param name="kachaType">Kacha type.</param>
  KachaSaleActivity GetSaleActive(int kachaType);
 
  /// <summary>
  /// Registers the update activity event.
  /// </summary>
  /// <param name="updateEvent">Update event.</param>
  void RegisterUpdateActivityEvent(Action updateEvent);
 
  /// <summary>
  /// Removes the update activity event.
  /// </summary>
  /// <param name="updateEvent">Update event.</param>
  void RemoveUpdateActivityEvent(Action updateEvent);

  /// <summary>
  /// Removes all update activity event.
  /// </summary>
  void RemoveAllUpdateActivityEvent();
 
  /// <summary>
  /// Determines whether this instance has charts.
  /// </summary>
  /// <returns><c>true</c> if this instance has charts; otherwise, <c>false</c>.</returns>
  bool HasCharts();

  /// <summary>
  /// Gets or sets the kacha used machine.
  /// </summary>
  /// <value>The kacha used machine.</value>
  KachaDetail KachaUsedMachine { get; set; }

  /// <summary>
  /// Gets the chart rank.
  /// </summary>
  /// <value>The chart rank.</value>
  int ChartRank { get; }

  /// <summary>
  /// Gets the charts rank point.
  /// </summary>
  /// <value>The charts rank point.</value>
  long ChartsRankPoint { get; }

  /// <summary>
  /// Gets the kacha single sale count.
  /// </summary>
  /// <returns>The kacha single sale count.</returns>
  /// <param name="kachaType">Kacha type.</param>
  int GetKachaSingleSaleCount(int kachaType);

  /// <summary>
  /// Gets the kacha ten sale count.
  /// </summary>
  /// <returns>The kacha ten sale count.</returns>
  /// <param name="kachaType">Kacha type.</param>
  int GetKachaTenSaleCount(int kachaType);
 
  /// <summary>
  /// Saves the version pack packet res.
  /// </summary>
  /// <param name="versionRes">Version res.</param>
  void SaveVersionPacketRes(KachaVerCheckPacketRes versionRes);
 
  /// <summary>
  /// Clears the data.
  /// </summary>
  void ClearData();

  /// <summary>
  /// Determines whether this instance has free kacha.
  /// </summary>
  /// <returns><c>true</c> if this instance has free kacha; otherwise, <c>false</c>.</returns>
  bool HasFreeKacha();
 
  /// <summary>
  /// Updates the kacha free timer.
  /// </summary>
  void UpdateKachaFreeTimer();
 
  /// <summary>
  /// Determines whether this instance is show activity the specified kachaDetail.
  /// </summary>
  /// <returns><c>true</c> if this instance is show activity the specified kachaDetail; otherwise, <c>false</c>.</returns>
  /// <param name="kachaDetail">Kacha detail.</param>
  bool IsShowActivity(KachaDetail kachaDetail);

  /// <summary>
  /// Gets the accumulate count.
  /// </summary>
  /// <returns>The accumulate count.</returns>
  /// <param name="kachaId">Kacha identifier.</param>
  int GetAccumulateCount(Int64 kachaId);
    
  /// <summary>
  /// Gets a value indicating whether this instance is get detail.
  /// </summary>
  /// <value><c>true</c> if this instance is get detail; otherwise, <c>false</c>.</value>
  bool IsGetDetail { get; set; }
}
