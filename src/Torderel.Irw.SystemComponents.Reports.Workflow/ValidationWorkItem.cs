/*
 * Validates report definitions held in an XPath-navigable XML tree and gathers every finding into
 * one message collection. The public Validate walks the tree, handles a root Report element
 * directly, and otherwise visits Report children and recurses into nested Reports elements. For
 * each report, its Settings element goes to the validation manager under the Default rule set, and
 * leaf results become message objects prefixed with the report's Name. Each Conditions/Condition
 * entry whose Value maps to anything other than None is then added as an RE64000 message. Both
 * manager fields are filled in OnRunStarted, so validation needs the run to have started first.
 */
using System;
using System.Collections.Generic;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;
using System.Xml.XPath;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using XmlNodeTypeDescriptor = Torderel.Irw.SystemComponents.Reports.Kernel.XmlNodeTypeDescriptor;
using Torderel.Framework.Validation;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Messages;
using System.Xml.Schema;
using System.ComponentModel;
using Torderel.Framework.Collections;

namespace Torderel.Irw.SystemComponents.Reports.Workflow
{
   [Torderel.Framework.WorkItemModel.WorkItem("Torderel.Irw.SystemComponents.Reports.ValidationWorkItem")]
   public class ValidationWorkItem : WorkItemBase, IValidationWorkItem
   {
      private IValidationManager m_ValidationManager;
      private IMessageManager m_MessageManager;

      /// <summary>
      /// Resolves the validation and message managers from the service container once per run;
      /// every validation method below reads these fields.
      /// </summary>
      protected override void OnRunStarted()
      {
         base.OnRunStarted();
         m_ValidationManager = Services.Get<IValidationManager>();
         Torderel.Framework.Diagnostics.Guard.ArgumentNotNull(m_ValidationManager, "no Validation Manager");
         m_MessageManager = Services.Get<IMessageManager>();
         Torderel.Framework.Diagnostics.Guard.ArgumentNotNull(m_MessageManager, "no Message Manager");
      }

      #region IValidationWorkItem Members

      public IMessageCollection Validate(IXPathNavigable reports)
      {
         // A fresh collection per call keeps the messages of separate Validate calls apart.
         IMessageCollection messagecollection = m_MessageManager.CreateMessageCollection();
         Validate(messagecollection, reports);
         return messagecollection;
      }

      private void Validate(IMessageCollection messagecollection, IXPathNavigable reports) 
      {
         XPathNavigator n = reports.CreateNavigator();
          // A navigator already positioned on a Report is validated alone, without looking at its
          // children.
          if (n.Name == "Report")
          {
            this.ValidateOneReport(messagecollection, n);
            return;
        }

         // Only element children are visited, and names other than Report and Reports are ignored;
         // the recursion lets Reports elements nest to any depth.
         XPathNodeIterator it = n.SelectChildren(XPathNodeType.Element);
         while (it.MoveNext())
         {
            if (it.Current.Name == "Report")
            {
               this.ValidateOneReport(messagecollection,it.Current);
            }
            else if (it.Current.Name == "Reports")
            {
               this.Validate(messagecollection, it.Current);
            }
         }
      }

      private void ValidateOneReport(IMessageCollection messagecollection, XPathNavigator report)
      {
         // GetAttribute returns an empty string when Name is absent, and then no name prefix is
         // added to the settings messages.
         string condName = report.GetAttribute(("Name"), "");
         // The as-cast yields null when there is no Settings element or when the node is not an
         // XPathNavigatorEx.
         XPathNavigatorEx settingNav = report.SelectSingleNode("Settings") as XPathNavigatorEx;
         // Empty member and rule set mean the whole Settings node is validated under the Default
         // rule set.
         IValidationResultCollection results = ValidateSettings(settingNav, "", "");
         if (results != null)
         {
           this.ConvertToMessageCollection(condName, messagecollection, results);
         }
         // Conditions are read even when settings validation returned null, so a report can still
         // yield condition messages.
         SetNewConditionsMessageCollection(report, messagecollection);
      }

      private void ConvertToMessageCollection(String name, IMessageCollection messageCollection, IValidationResultCollection results)
      {
         foreach (IValidationResult result in results)
         {
            IMessageObject mo = MessageManager.GetMessageObject(result.MessageId, MessageNotFoundBehaviour.ReturnDefaultObject);
            if (!string.IsNullOrEmpty(name) && mo != null)
            {
               // For example, name "Sales" and text "Missing" give "Sales:    Missing".
               mo.Text = name + ":    " + mo.Text;
            }

            // Additional values are copied before the leaf check, so results that have sub-results
            // get them too, although those objects are not added.
            foreach (KeyValuePair<string, object> pair in result.AdditionalValues)
            {
               mo.AdditionalData.Add(pair);
            }
            // Only leaf results become messages; a result with sub-results is replaced by its
            // sub-results, which get the same report name.
            if (result.SubResults.Count == 0)
            {
               if(mo!=null)
                  messageCollection.Add(mo);
            }
            else
            {
             this.ConvertToMessageCollection(name, messageCollection, result.SubResults);
            }
         }
      }

      private IValidationResultCollection ValidateSettings(XPathNavigatorEx navi, String member, String ruleset)
      {
         IValidationResultCollection results = null;

         if (!m_ValidationManager.ValidationInformation.ContainsKey("Luf.Settings.All"))
         {
            ITypeCatalog cata = Services.Get<ITypeCatalog>();
            Type t = cata.GetRegisteredType(typeof(IReportDataService));
         }
        
         if (m_ValidationManager != null)
         {
            try
            {
               ValidationParameters param = new ValidationParameters();
               // An empty or null rule set falls back to "Default".
               param.RuleSet = string.IsNullOrEmpty(ruleset) ? "Default" : ruleset;

               #region Hack New TypeDescriptionProvider
               // Create a new TypeDescriptionProvider and rule out all existing ones, so no exception is thrown
               XmlNodeTypeDescriptor.XmlNodeTypeDescriptorProvider tPro = new XmlNodeTypeDescriptor.XmlNodeTypeDescriptorProvider();
               TypeDescriptor.AddProvider(tPro, navi.GetNode());
               #endregion

               // An empty member validates the whole node, while a named member goes to
               // ValidateMember with the navigator itself rather than its node.
               if (string.IsNullOrEmpty(member))
               {
                  results = m_ValidationManager.Validate(navi.GetNode(), param);
               }
               else
               {
                  //if a member ist specified validate him
                  results = m_ValidationManager.ValidateMember(navi, member, param);
               }
            }
            catch (Exception e)
            {
               // The exception is traced and swallowed, so results stays null and the caller adds
               // no settings messages for this report.
               Helper.TraceError(ReportsOPCodes.Workflow, e);
            }
         }
         return results;
      }

      private void SetNewConditionsMessageCollection(XPathNavigator reportNavigator, IMessageCollection messagecollection)
      {
         // These values are declared outside the loops, so a Condition without a Value or Reason
         // child reuses the last one read in the report.
         string valueStr = string.Empty;
         string reasonStr = string.Empty;
         string nameStr = string.Empty;

         if (reportNavigator != null)
         {
            // Expects Report/Conditions/Condition with no namespace, and a report may hold several
            // Conditions elements.
            XPathNodeIterator conditionsNav = reportNavigator.SelectChildren("Conditions", "");
            if (conditionsNav != null)
            {
               nameStr = reportNavigator.GetAttribute(("Name"), "");

               while (conditionsNav.MoveNext())
               {
                  XPathNodeIterator conditionNav = conditionsNav.Current.SelectChildren("Condition", "");
                  if (conditionNav != null)
                  {
                     while (conditionNav.MoveNext())
                     {
                        if (conditionNav.Current.SelectSingleNode("Value") != null)
                        {
                           // InnerXml keeps any markup inside Value, and the text must then match
                           // one of the names in ConvertToCondidionValue exactly.
                           valueStr = conditionNav.Current.SelectSingleNode("Value").InnerXml.ToString();
                        }

                        if (conditionNav.Current.SelectSingleNode("Reason") != null)
                        {
                           reasonStr = conditionNav.Current.SelectSingleNode("Reason").InnerXml.ToString();
                        }

                        if (valueStr != null)
                        {
                           ConditionValue value = ConvertToCondidionValue(valueStr);
                           // Empty, unknown and "None" values all map to None and produce no
                           // message.
                           if (value != ConditionValue.None)
                           {
                              IMessageObject error = m_MessageManager.CreateMessageObject(string.Empty);
                              // Every condition message shares this fixed identification, and only
                              // the text and severity differ.
                              error.Identification = "RE64000";
                              error.Text = nameStr + ":    " + reasonStr;
                              // For example, Value "Exclamation" maps to Error and gives severity
                              // "Error", and "Question" gives "Information".
                              error.Severity = ConvertToString(value);
                              messagecollection.Add(error);
                           }
                        }
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Maps condition names to ConditionValue with a case-sensitive match; null or unmatched
      /// strings give None. Several names collapse: "Question" becomes Information, "Exclamation"
      /// becomes Error, and both "Error" and "Stop" become Stop.
      /// </summary>
      public ConditionValue ConvertToCondidionValue(string conditionString)
      {
         ConditionValue condValue = ConditionValue.None;
         if (conditionString != null)
         {
            switch (conditionString)
            {
               case ("None"):
                  condValue = ConditionValue.None;
                  break;
               case ("Information"):
                  condValue = ConditionValue.Information;
                  break;
               case ("Question"):
                  condValue = ConditionValue.Information;
                  break;
               case ("Warning"):
                  condValue = ConditionValue.Warning;
                  break;
               case ("Exclamation"):
                  condValue = ConditionValue.Error;
                  break;
               case ("Error"):
                  condValue = ConditionValue.Stop;
                  break;
               case ("Stop"):
                  condValue = ConditionValue.Stop;
                  break;
               case ("Hide"):
                  condValue = ConditionValue.Hide;
                  break;
               default:
                  break;
            }
         }
         return condValue;
      }

      /// <summary>
      /// Maps back to a severity string, but not as an exact inverse: Stop becomes "Error", so an
      /// XML value of "Stop" comes out as "Error". An unlisted enum value keeps the initial "None".
      /// </summary>
      public string ConvertToString(ConditionValue condVal)
      {
         string condString = "None";

         switch (condVal)
         {
            case (ConditionValue.None):
               condString = "None";
               break;
            case (ConditionValue.Information):
               condString = "Information";
               break;
            case (ConditionValue.Warning):
               condString = "Warning";
               break;
            case (ConditionValue.Error):
               condString = "Error";
               break;
            case (ConditionValue.Stop):
               condString = "Error";
               break;
            case (ConditionValue.Hide):
               condString = "Hide";
               break;
            default:
               break;


         }
         return condString;
      }

      #endregion
   }
}
