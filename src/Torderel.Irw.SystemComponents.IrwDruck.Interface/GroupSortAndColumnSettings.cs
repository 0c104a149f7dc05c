/*
 * Collects the grouping, sorting and per-column settings of an Infragistics grid wrapped in an
 * ExtendedGrid, for use in RDL report generation. The GroupSortInformation constructor walks the
 * sorted columns of the grid bands twice. The first pass counts group-by columns and plain sort
 * columns. The second pass fills GroupInformationList and SortInformationList, and when the grid
 * has summary values it puts a total group ahead of each band's groups. The optional merge lists
 * then flag runs of adjacent groups as merged and hide all but the last of each run. The
 * page-break texts, visible-group count, show indices and Lookup expressions all read those flags
 * afterwards. SpecificColumnSettings keeps per-column overrides in a SortedList keyed by column
 * key and creates each entry the first time a setter touches it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Torderel.Framework.Dataelements;
using Torderel.Framework.Interface;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.SystemComponents.IrwDruck;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using System.ComponentModel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Infragistics.Shared;


namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
   /// <summary>
   /// Per-column overrides stored by SpecificColumnSettings; DisplayIndex decides column order and
   /// the RdlExpr strings hold RDL expression text for the column's data and formatting.
   /// </summary>
   internal class SpecificColumnProperties
   {
      public int DisplayIndex { get; set; }
      public bool IsChecked { get; set; }
      public string DisplayName { get; set; }

      public bool CanGrowData { get; set; }
      public bool CanGrowHeader { get; set; }
      public bool Hidden { get; set; }
      public float Width { get; set; }
      public string RdlExprData { get; set; }
      public string RdlExprBold { get; set; }
      public string RdlExprItalic { get; set; }
      public string RdlExprUnderline { get; set; }
      public string RdlExprColor { get; set; }
      public string RdlExprBackColor { get; set; }
      public string RdlExprBorderAreaBottom { get; set; }
      public string RdlExprBorderAreaBottomColor { get; set; }

      /// <summary>
      /// DisplayIndex stays 0 and every string stays null until set; AddKey repeats these defaults.
      /// </summary>
      public SpecificColumnProperties()
      {
         IsChecked = false;

         CanGrowData = true;
         CanGrowHeader = true;
         Hidden = false;
         Width = 0.0f;
      }
   }

   /// <summary>
   /// One grouping level, either a group-by grid column or the total group; the Merge flags and
   /// HideHeader/HideFooter are only filled in by MergeGroupsList after the list is built.
   /// </summary>
   public class GroupInformation
   {
      public string NameField { get; set; }
      public string NameHeader { get; set; }
      public SortIndicator SortIndicator { get; set; }
      public Type DataType { get; set; }

      public bool HideHeader { get; set; }
      public bool HideFooter { get; set; }

      public bool MergeWithPreviousGroup { get; set; }
      public bool MergeFirstOfGroups { get; set; }
      public bool MergeLastOfGroups { get; set; }
      public bool HasStandardValuesSupport { get; set; }

      /// <summary>
      /// Set by SetGroupShowIndex, which must run after merging because it reads HideHeader and
      /// HideFooter.
      /// </summary>
      public int GroupShowIndex { get; set; }
   };


   /// <summary>
   /// A sorted column that is not a group-by column.
   /// </summary>
   public class SortInformation
   {
      public string NameField { get; set; }
      public string NameHeader { get; set; }
      public SortIndicator SortIndicator { get; set; }
      public Type DataType { get; set; }
      public bool HasStandardValuesSupport { get; set; }
   };

   public class GroupSortInformation
   {
      public bool HasGroups { get; set; }
      public bool HasSums { get; set; }
      public bool HasMergeGroups { get; set; }

      /// <summary>
      /// Counts every group including the total group and merged groups; the merge and page-break
      /// loops use it as the bound when looking one group ahead.
      /// </summary>
      public int AnzGroupsAllWithTotal { get; set; }

      /// <summary>
      /// Unlike AnzGroupsAllWithTotal, this skips groups merged into their predecessor, e.g.
      /// [total, A, B merged, C] gives 3.
      /// </summary>
      public int AnzGroupsVisibleWithTotal
      {
         get { return GetCountVisibleGroupsWithTotal(); }
      }

      public const string PrefixSort = @"Sort_AttrGrid_";

      /// <summary>
      /// NameField of the total group; compared throughout to tell that group apart from real
      /// columns.
      /// </summary>
      public const string TotalFieldName = @"Sort_AttrGrid_TotalCol99";

      public List<GroupInformation> GroupInformationList { get; set; }

      public List<SortInformation> SortInformationList { get; set; }

      /// <summary>
      /// Each inner list names field keys that are merged when their groups are adjacent.
      /// </summary>
      private List<List<string>> m_MergeGroupList;
      /// <summary>
      /// Null when the data source is not an IBindingList, which makes CheckStandardValuesSupport
      /// always return false.
      /// </summary>
      private IBindingList m_BindingList;

      /// <summary>
      /// Order matters: m_BindingList must be set before GenerateGroupSortTotal reads it, and
      /// merging needs the finished GroupInformationList.
      /// </summary>
      public GroupSortInformation(object extGrid, List<List<string>> mergeGroupList, IList dataSourceList)
      {
         m_MergeGroupList = mergeGroupList;
         m_BindingList = dataSourceList as IBindingList;

         GenerateGroupSortTotal(extGrid);

         HasMergeGroups = false;
         if(mergeGroupList != null)
            MergeGroupsList();
      }

      /// <summary>
      /// The first pass only counts, to size the lists or leave them null; the second pass fills
      /// them in band and sort order.
      /// </summary>
      void GenerateGroupSortTotal(object extGrid)
      {
         HasGroups = false;
         int anzSort = 0;
         AnzGroupsAllWithTotal = 0;

         ExtendedGrid extGridCtrl = extGrid as ExtendedGrid;
         if(extGridCtrl != null)
         {
            Infragistics.Win.UltraWinGrid.UltraGrid winGrid = extGridCtrl.PlatformObject as Infragistics.Win.UltraWinGrid.UltraGrid;
            // The total group is counted only when extGrid is an ExtendedGrid wrapping an
            // UltraGrid with at least one summary value.
            if((winGrid != null) && (winGrid.DisplayLayout.Grid.Rows.SummaryValues.Count > 0))
            {
               HasSums = true;
               AnzGroupsAllWithTotal++;
            }
         }

         IEnumerable gridBands = IrwDruckGenerateRdlTabDirektDruck.MakeGridBands(extGrid);

         foreach(UltraGridBand entryBand in gridBands)
         {
            foreach(UltraGridColumn entryCol in entryBand.SortedColumns)
            {
               // Example: sorted columns A (group-by), B (group-by) and C with summaries present
               // give AnzGroupsAllWithTotal 3 and anzSort 1.
               if(entryCol.IsGroupByColumn)
                  AnzGroupsAllWithTotal += 1;
               else
                  anzSort++;
            }
         }

         if(AnzGroupsAllWithTotal > 0)
            GroupInformationList = new List<GroupInformation>(AnzGroupsAllWithTotal);
         else
            GroupInformationList = null;

         // Left null when no plain sort column exists, so readers must check for null.
         if(anzSort > 0)
            SortInformationList = new List<SortInformation>(anzSort + 1);
         else
            SortInformationList = null;

         foreach(UltraGridBand entryBand in gridBands)
         {
            // The total group goes at the front of each band's groups, so the example above yields
            // [total, A, B].
            if(HasSums)
            {
               GroupInformation gi = new GroupInformation();
               gi.NameField = TotalFieldName;
               gi.NameHeader = "Gesamt";
               gi.SortIndicator = SortIndicator.Ascending;
               string help = "";
               gi.DataType = help.GetType();
               gi.MergeWithPreviousGroup = false;

               GroupInformationList.Add(gi);
               HasGroups = true;
            }

            foreach(UltraGridColumn entryCol in entryBand.SortedColumns)
            {
               if(entryCol.IsGroupByColumn)
               {
                  GroupInformation gi = new GroupInformation();
                  gi.NameField = entryCol.Key;
                  gi.NameHeader = entryCol.Header.Caption;
                  gi.SortIndicator = entryCol.SortIndicator;
                  gi.DataType = entryCol.DataType;
                  // True when the column's converter offers standard values that convert to
                  // string.
                  gi.HasStandardValuesSupport = CheckStandardValuesSupport(entryCol);
                  gi.MergeWithPreviousGroup = false;

                  GroupInformationList.Add(gi);
                  HasGroups = true;
               }
               else
               {
                  SortInformation si = new SortInformation();
                  si.NameField = entryCol.Key;
                  si.NameHeader = entryCol.Header.Caption;
                  si.SortIndicator = entryCol.SortIndicator;
                  si.DataType = entryCol.DataType;
                  si.HasStandardValuesSupport = CheckStandardValuesSupport(entryCol);

                  SortInformationList.Add(si);
               }
            }
         }
      }

      /// <summary>
      /// Returns true only with a binding list, a resolved descriptor and a converter that both
      /// supports standard values and converts to string, each checked against a context built
      /// around the descriptor.
      /// </summary>
      bool CheckStandardValuesSupport(UltraGridColumn ultraGridColumn)
      {
         bool result = false;
         if(m_BindingList != null)
         {
            PropertyDescriptor pd = GetResolvedPropertyDescriptor(ultraGridColumn);
            ITypeDescriptorContext context = new DataelementValueTypeDescriptorContext(null, null, pd);

            if((pd != null) && (pd.Converter != null) && pd.Converter.GetStandardValuesSupported(context) && pd.Converter.CanConvertTo(context, typeof(string)))
               result = true;
         }

         return result;
      }

      /// <summary>
      /// returns the same as Framework.Windows.Controls.GridColumn.ResolvedProperty
      /// </summary>
      static PropertyDescriptor GetResolvedPropertyDescriptor(UltraGridColumn ultraGridColumn)
      {
         // Null for a null column or when no GridColumn is found for it.
         if(ultraGridColumn == null)
         {
            return null;
         }

         GridColumn gridColumn = GridElementGenerator.GetGridColumn(ultraGridColumn);
         if(gridColumn == null)
         {
            return null;
         }
         return gridColumn.ResolvedPropertyDescriptor;
      }

      /// <summary>
      /// Gruppennamen in den GroupInformationen von benachbarten Gruppen setzen 
      /// wenn sie im 2ten Parameter von ConfigureGrid gesetzt wurden
      /// Header der zu mergenenden Gruppen "verstecken"
      /// </summary>
      private void MergeGroupsList()
      {
         // Merging needs at least two groups. A group starts a run only if it is not already
         // merged and still shows its header or footer. Each merge list containing its key then
         // pulls in the following groups for as long as their keys are also in that list.
         if((m_MergeGroupList != null) && (AnzGroupsAllWithTotal > 1))
         {
            int indexGroup = 0;
            foreach(GroupInformation groupInfo in GroupInformationList)
            {
               if(groupInfo.MergeWithPreviousGroup == false)
                  if((groupInfo.HideHeader == false) || (groupInfo.HideFooter == false))
                     foreach(List<string> mergeGroup in m_MergeGroupList)
                        if(mergeGroup.Contains(groupInfo.NameField))
                           for(int i = indexGroup; i < AnzGroupsAllWithTotal - 1; i++)
                           {
                              GroupInformation mergeGroupInfo = GroupInformationList[i + 1];
                              if(mergeGroup.Contains(mergeGroupInfo.NameField) == false)
                                 break;
                              GroupInformation previousGroupInfo = GroupInformationList[i];
                              // Each step clears MergeLastOfGroups on the predecessor so that only
                              // the final group of the run keeps it.
                              previousGroupInfo.MergeLastOfGroups = false;
                              groupInfo.MergeFirstOfGroups = true;
                              mergeGroupInfo.MergeWithPreviousGroup = true;
                              mergeGroupInfo.MergeLastOfGroups = true;
                              // Gridgruppenheader + footer ausblenden                      
                              HideGroup(i, true, true);
                              HasMergeGroups = true;
                           }
               // indexGroup advances for every group, merged or not, so it always equals the list
               // position used by the inner loop.
               indexGroup++;
            }
         }
      }

      /// <summary>
      /// An index at or beyond Count, or a null list, is ignored.
      /// </summary>
      private void HideGroup(int groupIndex, bool header = true, bool footer = true)
      {
         if(GroupInformationList != null)
         {
            if(groupIndex < GroupInformationList.Count)
            {
               GroupInformation groupInfo = GroupInformationList[groupIndex];
               groupInfo.HideHeader = header;
               groupInfo.HideFooter = footer;
            }
         }
      }

      /// <summary>
      /// The first entry always stands for no page break; with gridRepeat or without groups it is
      /// the only one.
      /// </summary>
      public List<string> GetGroupsTextArrayForPageBreak(bool gridRepeat)
      {
         List<string> groupsTextArray = new List<string>(AnzGroupsAllWithTotal + 1);
         if((GroupInformationList == null) || gridRepeat)
         {
            groupsTextArray.Add("kein Seitenwechsel");
         }
         else
         {
            groupsTextArray.Add("kein Seitenwechsel");
            int indexGroup = 0;
            foreach(GroupInformation groupInfo in GroupInformationList)
            {
               // Example: [total, A, B merged, C] yields "kein Seitenwechsel", "Seitenwechsel je
               // A, B" and "Seitenwechsel je C", using the header captions.
               if(groupInfo.NameField != GroupSortInformation.TotalFieldName)
                  if(groupInfo.MergeWithPreviousGroup == false)
                  {
                     string mergedItemNames = groupInfo.NameHeader;
                     // Reads ahead from the current position until the first unmerged group,
                     // appending each merged header.
                     for(int i = indexGroup; i < AnzGroupsAllWithTotal - 1; i++)
                     {
                        GroupInformation mergeGroupInfo = GroupInformationList[i + 1];
                        if(mergeGroupInfo.MergeWithPreviousGroup == false)
                           break;
                        mergedItemNames = mergedItemNames + ", " + mergeGroupInfo.NameHeader;
                     }
                     groupsTextArray.Add("Seitenwechsel je " + mergedItemNames);
                  }
               indexGroup++;
            }
         }
         return groupsTextArray;
      }

      private int GetCountVisibleGroupsWithTotal()
      {
         int anzGroups = 0;
         if(GroupInformationList != null)
         {
            foreach(GroupInformation groupInfo in GroupInformationList)
            {
               if(groupInfo.MergeWithPreviousGroup == false)
                  anzGroups++;
            }
         }
         return anzGroups;
      }

      /// <summary>
      /// The total group gets 0 without advancing the counter, so the first visible real group also
      /// gets 0. Groups with both header and footer hidden keep their old index. Example: [total, A
      /// hidden, B, C] gives total 0, B 0, C 1.
      /// </summary>
      public void SetGroupShowIndex()
      {
         int showIndex = 0;
         foreach(GroupInformation groupInfo in GroupInformationList)
         {
            if(groupInfo.NameField == GroupSortInformation.TotalFieldName)
               groupInfo.GroupShowIndex = 0;
            else
            {
               if((groupInfo.HideHeader == false) || (groupInfo.HideFooter == false))
               {
                  groupInfo.GroupShowIndex = showIndex;
                  showIndex++;
               }
            }
         }
      }

      /// <summary>
      /// Builds an RDL Lookup expression that matches lookupGroupKey against Key in the
      /// "LookupGroup" dataset, only in lookup-group mode for Group or Footer rows; every other
      /// case, or an index outside the list, yields "".
      /// </summary>
      internal string GetGroupText(GroupInformation groupInfo, int indexGroup, string lookupGroupKey,
                                   TabDirektDruckConstants.TypInRdl typInRdl, bool groupArtLookupGroup, bool groupSumInCurrentTyp)
      {
         if(indexGroup < 0 || indexGroup >= GroupInformationList.Count)
            return "";

         string grouptextValue = "";
         // Group rows use Description, or MergeDescription for merged groups, and append
         // ExtraDescription when groupSumInCurrentTyp is set; the total group always gets
         // Description plus ExtraDescription.
         if(groupArtLookupGroup == true && typInRdl == TabDirektDruckConstants.TypInRdl.Group)
         {
            if(groupInfo.NameField == TotalFieldName)
               grouptextValue = "=Lookup(" + lookupGroupKey + ", Fields!Key.Value, Fields!Description.Value + \" \" + Fields!ExtraDescription.Value, \"LookupGroup\")";
            else if(groupInfo.MergeWithPreviousGroup)
            {
               if(groupSumInCurrentTyp)
                  grouptextValue = "=Lookup(" + lookupGroupKey + ", Fields!Key.Value, Fields!MergeDescription.Value + \" \" + Fields!ExtraDescription.Value, \"LookupGroup\")";
               else
                  grouptextValue = "=Lookup(" + lookupGroupKey + ", Fields!Key.Value, Fields!MergeDescription.Value, \"LookupGroup\")";
            }
            else
            {
               if(groupSumInCurrentTyp)
                  grouptextValue = "=Lookup(" + lookupGroupKey + ", Fields!Key.Value, Fields!Description.Value + \" \" + Fields!ExtraDescription.Value, \"LookupGroup\")";
               else
                  grouptextValue = "=Lookup(" + lookupGroupKey + ", Fields!Key.Value, Fields!Description.Value, \"LookupGroup\")";
            }
         }
         else if(groupArtLookupGroup == true && typInRdl == TabDirektDruckConstants.TypInRdl.Footer)
         {
            // Footer rows show only ExtraDescription, and only when groupSumInCurrentTyp is set;
            // the total group still gets Description plus ExtraDescription.
            if(groupInfo.NameField == TotalFieldName)
               grouptextValue = "=Lookup(" + lookupGroupKey + ", Fields!Key.Value, Fields!Description.Value + \" \" + Fields!ExtraDescription.Value, \"LookupGroup\")";
            else if(groupSumInCurrentTyp)
               grouptextValue = "=Lookup(" + lookupGroupKey + ", Fields!Key.Value, Fields!ExtraDescription.Value, \"LookupGroup\")";
            else
               return "";
         }
         else
         {
            return "";
         }
         return grouptextValue;
      }

   }

   public class SpecificColumnSettings
   {
      /// <summary>
      /// Keyed by grid column key, and holds SpecificColumnProperties values.
      /// </summary>
      private SortedList m_ListSpecificColumns;

      public SpecificColumnSettings()
      {
         m_ListSpecificColumns = new SortedList();
      }
      public SpecificColumnSettings(object extGrid)
      {
         m_ListSpecificColumns = new SortedList();
      }

      /// <summary>
      /// Adds an entry for every column, across all bands, whose resolved hidden state is false, so
      /// each one carries its display position and caption.
      /// </summary>
      private void InitializeListFromExtendedGrid(object extGrid)
      {
         IEnumerable gridBands = IrwDruckGenerateRdlTabDirektDruck.MakeGridBands(extGrid);

         foreach(UltraGridBand entryBand in gridBands)
         {
            bool hasHeaders = entryBand.ColHeadersVisible;

            foreach(UltraGridColumn column in entryBand.Columns)
            {
               if(!column.HiddenResolved)
                  AddKey(column.Key, column);
            }

         }
      }

      /// <summary>
      /// Returns null for an unknown key and, unlike the setters, never creates an entry.
      /// </summary>
      internal SpecificColumnProperties GetColumnProperties(string key)
      {
         if(m_ListSpecificColumns.ContainsKey(key))
         {
            var item = (SpecificColumnProperties)m_ListSpecificColumns[key];
            return item;
         }

         return null;
      }

      /// <summary>
      /// Returns the columns in DisplayIndex order; columns with the same DisplayIndex follow in
      /// key order.
      /// </summary>
      internal IList<SpecificColumnProperties> GetListColumnProperties()
      {
         IList<SpecificColumnProperties> destList = new List<SpecificColumnProperties>(m_ListSpecificColumns.Count);
         SortedList sortDisplayIndex = new SortedList(m_ListSpecificColumns.Count);

         // erst nach DisplayIndex sortieren
         foreach(SpecificColumnProperties spc in m_ListSpecificColumns.Values)
         {
            int displayIndex = spc.DisplayIndex;
            // Collisions move the later entry up by one until the index is free, and values come
            // in key order. Example: A 100, B 100, C 101 becomes A 100, B 101, C 102. The ×100
            // spacing from AddKey keeps such shifts below the next grid position.
            while(sortDisplayIndex.ContainsKey(displayIndex))
               displayIndex++;
            sortDisplayIndex.Add(displayIndex, spc);
         }

         // jetzt die Reihenfolge Spalten
         foreach(SpecificColumnProperties spc in sortDisplayIndex.Values)
         {
            destList.Add(spc);
         }

         return destList;
      }

      #region Them soll man die Spaltenbreite je Spalte setzen können
      /// <summary>
      /// Each setter goes through GetKey, so setting a value for a key not seen before creates its
      /// entry.
      /// </summary>
      public void SetColumnWidth(string keyGridColumn, float width)
      {
         SpecificColumnProperties item = GetKey(keyGridColumn);
         item.Width = width;
      }

      public void SetColumnCanGrow(string keyGridColumn, bool canGrowHeader, bool canGrowData)
      {
         SpecificColumnProperties item = GetKey(keyGridColumn);
         item.CanGrowHeader = canGrowHeader;
         item.CanGrowData = canGrowData;
      }

      public void SetColumnRdlExprData(string keyGridColumn, string rdlExprData)
      {
         SpecificColumnProperties item = GetKey(keyGridColumn);
         item.RdlExprData = rdlExprData;
      }

      public void SetColumnRdlExprBold(string keyGridColumn, string rdlExprBold)
      {
         SpecificColumnProperties item = GetKey(keyGridColumn);
         item.RdlExprBold = rdlExprBold;
      }

      public void SetColumnRdlExprItalic(string keyGridColumn, string rdlExprItalic)
      {
         SpecificColumnProperties item = GetKey(keyGridColumn);
         item.RdlExprItalic = rdlExprItalic;
      }

      public void SetColumnRdlExprColor(string keyGridColumn, string rdlExprColor)
      {
         SpecificColumnProperties item = GetKey(keyGridColumn);
         item.RdlExprColor = rdlExprColor;
      }

      public void SetColumnRdlExprBackColor(string keyGridColumn, string rdlExprBackColor)
      {
         SpecificColumnProperties item = GetKey(keyGridColumn);
         item.RdlExprBackColor = rdlExprBackColor;
      }

      public void SetColumnRdlExprBorderAreaBottom(string keyGridColumn, string rdlExprBorderAreaBottom, string color)
      {
         SpecificColumnProperties item = GetKey(keyGridColumn);
         item.RdlExprBorderAreaBottom = rdlExprBorderAreaBottom;
         item.RdlExprBorderAreaBottomColor = color;
      }

      public void SetColumnRdlExprUnderline(string keyGridColumn, string rdlExprUnderline)
      {
         SpecificColumnProperties item = GetKey(keyGridColumn);
         item.RdlExprUnderline = rdlExprUnderline;
      }

      /// <summary>
      /// Keys added here get no grid column, so they keep DisplayIndex 0 and a null DisplayName and
      /// sort before positioned columns.
      /// </summary>
      private SpecificColumnProperties GetKey(string key)
      {
         SpecificColumnProperties item;
         // es sollte hier keine Exception auftreten.
         if(m_ListSpecificColumns.ContainsKey(key))
         {
            item = (SpecificColumnProperties)m_ListSpecificColumns[key];
         }
         else
         {
            item = AddKey(key);
         }
         return item;
      }

      private SpecificColumnProperties AddKey(string key, UltraGridColumn ultraGridColumn = null)
      {
         SpecificColumnProperties item = new SpecificColumnProperties();

         // DisplayIndex is the header's visible position times 100, using the position within the
         // band when the column belongs to a group; position 3 gives 300.
         if(ultraGridColumn != null)
         {
            GridColumn gridColumn = GridElementGenerator.GetGridColumn(ultraGridColumn);

            int pos;
            if(ultraGridColumn.Group == null)
               pos = ultraGridColumn.Header.VisiblePosition;
            else
               pos = ultraGridColumn.Header.VisiblePositionWithinBand;
            item.DisplayIndex = pos * 100;
            item.DisplayName = gridColumn.SettingsCaption;
         }

         item.Width = 0.0f;

         item.CanGrowHeader = true;
         item.CanGrowData = true;
         item.Hidden = false;

         // SortedList.Add throws for a key already present; GetKey checks ContainsKey before
         // calling here.
         m_ListSpecificColumns.Add(key, item);

         return item;
      }
      #endregion

   }
}
