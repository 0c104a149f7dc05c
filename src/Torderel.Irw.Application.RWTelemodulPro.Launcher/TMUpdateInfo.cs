/*
 * Carries update details: a URL, an unsigned size, and current and minimum versions kept as plain
 * strings that nothing here parses or compares.
 */
namespace Torderel.Irw.Application.RWTelemodulPro.Launcher
{
  public class TMUpdateInfo
  {
    public string StrUrl
    {
      get { return this.m_strUrl; }
      set { this.m_strUrl = value; }
    }

    /// <summary>
    /// Unsigned, so it cannot hold a negative size; it stays 0 until set, and the strings stay
    /// null.
    /// </summary>
    public uint ISize
    {
      get { return this.m_iSize; }
      set { this.m_iSize = value; }
    }

    public string CurrentVersion
    {
      get { return this.m_CurrentVersion; }
      set { this.m_CurrentVersion = value; }
    }

    public string MinimumVersion
    {
      get { return this.m_MinimumVersion; }
      set { this.m_MinimumVersion = value; }
    }
    private string m_CurrentVersion;
    private string m_MinimumVersion;
    private string m_strUrl;
    private uint m_iSize;
  }
}
