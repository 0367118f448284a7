/*
 * Gathers Unity error and exception log entries into an in-memory queue and sends them as JSON
 * over UDP, one entry each time a ten-second countdown runs out. HandleLog is registered in Awake
 * and appends entries, while Update takes them from the front. On pause, the queue is saved to a
 * file and cleared, and on resume it is read back. The log file gets a timestamp line on pause and
 * is closed on destroy. Init creates the hosting object when no instance exists.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.Linq;
using System.Text;
using System.Net.Sockets;

public class TeldatiaDebug : MonoBehaviour
{
  /// <summary>
  /// One queued log entry; the constructor captures device model, operating system and version,
  /// taking the version from login data when present and from the bundle bindings otherwise.
  /// </summary>
  private class Message
  {
    public LogType logType;
    public string timestamp;
    public string version;
    public string logString;
    public string stackTrace;
    public string deviceModel;
    public string operatingSystem;

    public Message()
    {
      deviceModel = SystemInfo.deviceModel;
      operatingSystem = SystemInfo.operatingSystem;
      version = LoginData.versionInfo == null ? BundleVersionBindings.GetVersionInfo() : LoginData.versionInfo.version;
    }

    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }
      Message other = obj as Message;
      if (other == null)
      {
        return false;
      }
      // Only type, text and stack trace are compared, so the same error at another time or in
      // another version counts as equal.
      return logType.Equals(other.logType) && logString.Equals(other.logString) && stackTrace.Equals(other.stackTrace);
    }

    public override string ToString()
    {
      return JsonConvert.SerializeObject(this);
    }
  }

  private const string LogFileName = "log.txt";
  private const string ExceptionFileName = "exception.txt";
  private const string IP = "203.0.113.27";
  private const int Port = 8001;
  private const int Interval = 10;  // seconds
  /// <summary>
  /// Set in Awake; the static handlers reach the queue and the file writer through it.
  /// </summary>
  private static TeldatiaDebug Inst;

  private List<Message> buffer;
  private StreamWriter fileWriter;

  public int size
  {
    get
    {
      return buffer.Count;
    }
  }

  private float mLeftTime = Interval;
  public float leftTime
  {
    get
    {
      return mLeftTime;
    }
  }

  void Awake()
  {
    Inst = this;
    DontDestroyOnLoad(gameObject);
    string path = GetPath(LogFileName);
    // Append mode keeps lines from earlier sessions.
    fileWriter = new StreamWriter(File.Open(path, FileMode.Append));
    // Removing before adding keeps the handler from being registered twice if Awake runs again.
    Application.logMessageReceived -= HandleLog;
    Application.logMessageReceived += HandleLog;
    buffer = new List<Message>();
  }

  void Start()
  {
  }

  void Update()
  {
    // With an empty queue the countdown does not advance.
    if (buffer.Count == 0)
    {
      return;
    }

    mLeftTime -= Time.deltaTime;
    if (mLeftTime <= 0)
    {
      // The countdown restarts at 10, so at most one entry is sent per interval, and a queue of 5
      // takes about 50 seconds to empty.
      mLeftTime = Interval;

      if (buffer.Count > 0)
      {
        Message msg = buffer[0];
        buffer.RemoveAt(0);
        SendMessageToHostRoutine(msg);
      }
    }
  }

  private void SendMessageToHostRoutine(Message message)
  {
    // A new client is bound to local port 11000 for each entry and closed in the finally block.
    UdpClient udp = new UdpClient(11000);
    try
    {
      // The setting DEBUG_LOG_HOST, when set, names the host the messages go to instead of IP.
      udp.Connect(Environment.GetEnvironmentVariable("DEBUG_LOG_HOST") ?? IP, Port);
      Byte[] sendBytes = Encoding.ASCII.GetBytes(message.ToString());
      // Send errors are swallowed; the entry has already left the queue, so it is not retried.
      udp.Send(sendBytes, sendBytes.Length);
    }
    catch (Exception)
    {
    }
    finally
    {
      udp.Close();
    }
  }

  void OnApplicationPause(bool pauseStatus)
  {
    if (pauseStatus)
    {
      // app paused
      WriteExceptionToFile();
      // The flush puts the separator and any pending lines on disk while the app is paused.
      if (fileWriter != null)
      {
        fileWriter.WriteLine(string.Format("============[{0}]============", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
        fileWriter.Flush();
      }
    }
    else
    {
      // app resumed
      ReadExceptionFromFile();
    }
  }

  void OnDestroy()
  {
    if (fileWriter != null)
    {
      fileWriter.Close();
    }
  }

  void ReadExceptionFromFile()
  {
    string path = GetPath(ExceptionFileName);
    if (File.Exists(path))
    {
      string json = File.ReadAllText(path);
      // The saved list replaces the queue, and the file is deleted so it is restored only once.
      buffer = JsonConvert.DeserializeObject<List<Message>>(json);
      File.Delete(path);
    }
    else
    {
      buffer = new List<Message>();
    }
  }

  void WriteExceptionToFile()
  {
    // An empty queue leaves any earlier file untouched.
    if (buffer != null && buffer.Count > 0)
    {
      string path = GetPath(ExceptionFileName);
      string json = JsonConvert.SerializeObject(buffer);
      File.WriteAllText(path, json);
      buffer.Clear();
    }
  }

  public static void Init()
  {
    // A Unity object converts to false when it is null or destroyed.
    if (Inst)
    {
      return;
    }

    GameObject go = new GameObject(typeof(TeldatiaDebug).Name);
    go.AddComponent<TeldatiaDebug>();
  }

  static string GetPath(string filename)
  {
    return Path.Combine(Application.persistentDataPath, filename);
  }

  public static void Log(object message)
  {
  }

  public static void LogError(object message)
  {
    // Through the logMessageReceived subscription, this also reaches HandleLog and gets queued.
    Debug.LogError(message);
  }

  public static void LogWarning(object message)
  {
  }

  public static void HandleLog(string logString, string stackTrace, LogType type)
  {
    // Only Error and Exception entries are queued; logs, warnings and asserts are ignored.
    if (type == LogType.Exception || type == LogType.Error)
    {
      Message msg = new Message();
      msg.timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
      msg.logType = type;
      msg.logString = logString;
      msg.stackTrace = stackTrace;
      // Only the last queued entry is checked, so A, A, B queues A, B, but A, B, A keeps all
      // three.
      if (Inst.buffer.Count > 0)
      {
        Message last = Inst.buffer.Last();
        if (msg.Equals(last))
        {
          return;
        }
      }
      Inst.buffer.Add(msg);
    }
  }

  public static string ToString(object value)
  {
    return JsonConvert.SerializeObject(value);
  }

  static void WriteToLogFile(object obj, LogType type)
  {
    if (Inst == null)
    {
      return;
    }
    // Lines look like "[Error]text"; nothing is flushed here.
    Inst.fileWriter.WriteLine(string.Format("[{0}]{1}", type.ToString(), obj.ToString()));
  }

  static void WriteToLogFile(string logString, LogType type)
  {
    if (Inst == null)
    {
      return;
    }
    Inst.fileWriter.WriteLine(string.Format("[{0}]{1}", type.ToString(), logString));
  }
}
