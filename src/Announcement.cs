/*
 * Holds one announcement's text along with the platform and type it targets.
 */
using System;

public class Announcement
{
  public VersionInfo.Platform platform;
  public VersionInfo.Type type;
  public string content;
}
