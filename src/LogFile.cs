/*
 * Captures Unity log messages into a text file named after the time logging started. A single
 * lazily created instance, once Init runs, writes a header of device, graphics and processor
 * details and registers handleLog, which buffers each message in a shared StringBuilder. The
 * buffer is appended to the file and cleared when the message counter passes RecordCount, or when
 * Save or onQuit runs. The path property picks the folder per platform, and save creates it if
 * absent. Messages are kept only after Init, since that is where handleLog is registered.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class LogFile
{
    public LogType RecordLevel = LogType.Log;
    public int RecordCount = 1;
    /// <summary>
    /// If set, it receives every message before the message is buffered.
    /// </summary>
    public Application.LogCallback LogCallback;

    private static LogFile instance;
    private StringBuilder sb = new StringBuilder();
    private string logPath = string.Empty;
    private int count = 0;
    private bool inited = false;
  
    /// <summary>
    /// The instance is created on first access and reused after that.
    /// </summary>
    public static LogFile Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LogFile();
            }
            return instance;
        }
    }

    public void Init()
    {
        try
        {
            // Repeat calls do nothing, so the callback is not registered twice and the file name
            // does not change.
            if (!inited)
            {
                inited = true;
                // The time uses hyphens instead of colons, so the text is valid in a file name.
                logPath = path + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".txt";
                Application.RegisterLogCallback(this.handleLog);
                recordHardwareInfo();
                // Writes the header at once, so the file exists before any message is logged.
                save(logPath);
            }

        }
        catch (System.IO.IOException e)
        {
            Debug.Log("LogFile: " + e.ToString());
        }
        catch (System.Exception e)
        {
            Debug.Log("LogFile: " + e.ToString());
        }

    }
    void recordHardwareInfo()
    {
        sb.Append("Record Time : ");
        sb.AppendLine(DateTime.Now.ToString());
        sb.Append("Save Path : ");
        sb.AppendLine(logPath);

        sb.Append("SystemInfo.deviceModel : ");
        sb.AppendLine(SystemInfo.deviceModel);
        sb.Append("SystemInfo.deviceName : ");
        sb.AppendLine(SystemInfo.deviceName);
        sb.Append("SystemInfo.deviceType : ");
        sb.AppendLine(SystemInfo.deviceType.ToString());
        sb.Append("SystemInfo.deviceUniqueIdentifier : ");
        sb.AppendLine(SystemInfo.deviceUniqueIdentifier.ToString());

        sb.Append("SystemInfo.graphicsDeviceID : ");
        sb.AppendLine(SystemInfo.graphicsDeviceID.ToString());
        sb.Append("SystemInfo.graphicsDeviceName : ");
        sb.AppendLine(SystemInfo.graphicsDeviceName); sb.Append("SystemInfo.graphicsDeviceVendor : ");
        sb.AppendLine(SystemInfo.graphicsDeviceVendor);
        sb.Append("SystemInfo.graphicsDeviceVendorID : ");
        sb.AppendLine(SystemInfo.graphicsDeviceVendorID.ToString());
        sb.Append("SystemInfo.graphicsDeviceVersion : ");
        sb.AppendLine(SystemInfo.graphicsDeviceVersion);

        sb.Append("SystemInfo.operatingSystem : ");
        sb.AppendLine(SystemInfo.operatingSystem);
        sb.Append("SystemInfo.systemMemorySize : ");
        // The custom format "0M" adds a literal M after the integer, so 4096 becomes "4096M".
        sb.AppendLine(SystemInfo.systemMemorySize.ToString("0M"));
        sb.Append("SystemInfo.graphicsMemorySize : ");
        sb.AppendLine(SystemInfo.graphicsMemorySize.ToString("0M"));

        sb.Append("SystemInfo.processorType : ");
        sb.AppendLine(SystemInfo.processorType.ToString());
        sb.Append("SystemInfo.processorCount : ");
        sb.AppendLine(SystemInfo.processorCount.ToString());

        // Two blank lines separate the header from the log entries.
        sb.AppendLine();
        sb.AppendLine();

    }

    void handleLog(string logString, string stackTrace, LogType type)
    {
        if (LogCallback != null)
        {
            LogCallback(logString, stackTrace, type);
        }
        // Each entry is the time, " : <Type>", the message on the same line, and then the stack
        // trace.
        sb.Append(DateTime.Now.ToString());
        sb.Append(" : <");
        sb.Append(type.ToString());
        sb.Append(">");
        sb.AppendLine(logString);
        sb.AppendLine(stackTrace);

        // Post-increment makes this flush less often than the name suggests. With RecordCount 1,
        // the checks are 0>1 and 1>1, which are false, and then 2>1, which is true. So the third
        // message flushes and resets the count.
        if (count++ > RecordCount)
        {
            save(logPath);
            count = 0;
        }

    }

    void save(string filePath)
    {
        try
        {
            // AppendAllText needs the folder to exist.
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            File.AppendAllText(filePath, sb.ToString());
            // The buffer is cleared only after a successful write, so after an exception its text
            // is kept for the next save.
            sb.Remove(0, sb.Length);

        }
        catch (Exception)
        {
        }

    }

    public void Save()
    {
        save(logPath);
    }

    void onQuit()
    {
        save(logPath);
    }

    bool sdCardExist
    { 
        get
        {
            switch(Application.platform)
            {
                case RuntimePlatform.Android:
                    // On Android, the external location is used only if "/sdcard/" exists.
                    return Directory.Exists("/sdcard/");
                case RuntimePlatform.IPhonePlayer:
                    return false;
                case RuntimePlatform.WindowsPlayer:
                default:
                    return false;
            }
        }

    }
    string path
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    if (sdCardExist)
                    {
                        return "/sdcard/" + StringManager.gameNameStr + "/Log/";
                    }
                    else
                    {
                        return Application.persistentDataPath + "/" + StringManager.gameNameStr + "/Log/";
                    }
                case RuntimePlatform.IPhonePlayer:
                    return Application.persistentDataPath + "/" + StringManager.gameNameStr + "/Log/";
                case RuntimePlatform.WindowsPlayer:
                default:
                    // Any other platform gets a path relative to the working directory.
                    return "Assets/LogFile/";
            }
        }

    }

}
