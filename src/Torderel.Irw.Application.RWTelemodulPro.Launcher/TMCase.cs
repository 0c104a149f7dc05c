/*
 * Holds one case as a mutable property bag: each public property reads and writes its own private
 * backing field, with no validation or change notification. The int fields start at -1 and
 * VersandstatusAmpel starts at null, so a freshly created instance can be told apart from an
 * assigned one only as long as callers never store -1 themselves. Clone builds an independent copy
 * by assigning every property to a new instance.
 */
using System;

namespace Torderel.Irw.Application.RWTelemodulPro.Launcher
{
  public class TMCase : ICloneable
  {
    public string FilenameFull
    {
      get { return this.m_FilenameFull; }
      set { this.m_FilenameFull = value; }
    }

    public string Fall
    {
      get { return this.m_Fall; }
      set { this.m_Fall = value; }
    }

    public string FallStatus
    {
      get { return this.m_FallStatus; }
      set { this.m_FallStatus = value; }
    }

    public string SteuernummernlistePretty
    {
      get { return this.m_SteuernummernlistePretty; }
      set { this.m_SteuernummernlistePretty = value; }
    }

    public string SteuernummernlisteRaw
    {
      get { return this.m_SteuernummernlisteRaw; }
      set { this.m_SteuernummernlisteRaw = value; }
    }

    public string Identifikationsnummer1
    {
      get { return this.m_Identifikationsnummer1; }
      set { this.m_Identifikationsnummer1 = value; }
    }

    public string Identifikationsnummer2
    {
      get { return this.m_Identifikationsnummer2; }
      set { this.m_Identifikationsnummer2 = value; }
    }

    public long SendResult
    {
      get { return this.m_SendResult; }
      set { this.m_SendResult = value; }
    }

    public string SendMessage
    {
      get { return this.m_SendMessage; }
      set { this.m_SendMessage = value; }
    }

    public string ElsterInfo
    {
      get { return this.m_ElsterInfo; }
      set { this.m_ElsterInfo = value; }
    }

    /// <summary>
    /// Eindeutige MDT-Id
    /// </summary>
    public int MdtId
    {
      get { return this.m_MdtId; }
      set { this.m_MdtId = value; }
    }

    /// <summary>
    /// Wirtschaftsjahrbeginn
    /// </summary>
    public int WjBegin
    {
      get { return this.m_WjBegin; }
      set { this.m_WjBegin = value; }
    }

    public int Berater
    {
      get { return this.m_Berater; }
      set { this.m_Berater = value; }
    }

    public int Mandant
    {
      get { return this.m_Mandant; }
      set { this.m_Mandant = value; }
    }

    public int Jahr
    {
      get { return this.m_Jahr; }
      set { this.m_Jahr = value; }
    }

    public int Id
    {
      get { return this.m_Id; }
      set { this.m_Id = value; }
    }

    public int UebermittlungsZaehler
    {
      get { return this.m_UebermittlungsZaehler; }
      set { this.m_UebermittlungsZaehler = value; }
    }

    /// <summary>
    /// Nullable so that an absent value differs from every integer; it stays null until set,
    /// whereas the other int properties fall back to -1.
    /// </summary>
    public int? VersandstatusAmpel
    {
      get { return this.m_VersandstatusAmpel; }
      set { this.m_VersandstatusAmpel = value; }
    }
    
    private string m_FilenameFull;
    private string m_Fall;
    private string m_FallStatus;
    private string m_SteuernummernlistePretty;
    private string m_SteuernummernlisteRaw;
    private string m_Identifikationsnummer1;
    private string m_Identifikationsnummer2;
    /// <summary>
    /// Unlike the int fields below, SendResult is a long and starts at 0, not -1, so 0 cannot mark
    /// it as unassigned.
    /// </summary>
    private long m_SendResult;
    private string m_SendMessage;
    private string m_ElsterInfo;
    /// <summary>
    /// -1 is the unassigned marker for this and the following int fields; zero is an ordinary value
    /// for them.
    /// </summary>
    private int m_MdtId = -1;
    private int m_WjBegin = -1;
    private int m_Berater = -1;
    private int m_Mandant = -1;
    private int m_Jahr = -1;
    private int m_Id = -1;
    private int m_UebermittlungsZaehler = -1;
    private int? m_VersandstatusAmpel = null;

    /// <summary>
    /// Copies all eighteen properties through their setters. Strings are shared references, but
    /// .NET strings are immutable, so changing a property on the copy never changes the original.
    /// The result is typed object, as ICloneable requires, so callers must cast it to TMCase.
    /// </summary>
    public object Clone()
    {
      TMCase x = new TMCase();
      x.FilenameFull = this.FilenameFull;
      x.Fall = this.Fall;
      x.FallStatus = this.FallStatus;
      x.ElsterInfo = this.ElsterInfo;
      x.Identifikationsnummer1 = this.Identifikationsnummer1;
      x.Identifikationsnummer2 = this.Identifikationsnummer2;
      x.SteuernummernlistePretty = this.SteuernummernlistePretty;
      x.SteuernummernlisteRaw = this.SteuernummernlisteRaw;
      x.Id = this.Id;
      x.MdtId = this.MdtId;
      x.WjBegin = this.WjBegin;
      x.Berater = this.Berater;
      x.Mandant = this.Mandant;
      x.Jahr = this.Jahr;
      x.SendMessage = this.SendMessage;
      x.SendResult = this.SendResult;
      x.UebermittlungsZaehler = this.UebermittlungsZaehler;
      x.VersandstatusAmpel = this.VersandstatusAmpel;
      return x;
    }
  }
}
