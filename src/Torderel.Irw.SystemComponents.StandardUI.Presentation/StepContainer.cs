/*
 * Lays out wizard steps as a vertical column of StepLabel controls on a parent picture box and
 * tracks which step is current. AddStep and AddStepMoreLines each give a new step the next ordinal
 * number and move the insert position down, and RemoveAllSteps rewinds both. Every selection,
 * whether by click through the shared delegate or by SelectStep, SelectNextStep or SelectPrevStep,
 * goes through StepSelected. StepSelected raises StepValidating for the current step. If no
 * handler cancels, it loads the step's presentation text, tells the WizardController, marks the
 * label, writes the step key into the shared RefString and calls the view back to update its
 * buttons.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using System.Windows.Forms;
   using System.Drawing;
   using System.ComponentModel;
   using Torderel.Framework.PresentationModel;
   using Torderel.Framework.PresentationModel.Skinning;
   using Torderel.Irw.SystemComponents.AppFrame.Interface;
   using Torderel.Irw.SystemComponents.StandardUI.Interface;

   using Torderel.Irw.SystemComponents.StandardUI.Presentation.Wizard;

   internal sealed class StepContainer : UserControl
   {
      /// <summary>
      /// Raised before leaving a step, and once per step when all steps are validated; a handler
      /// sets Cancel to block the change.
      /// </summary>
      public event EventHandler<StepCancelEventArgs> StepValidating;

      public delegate void StepSelectedDelegate(StepLabel stepLabel);

      public StepContainer(PictureBox parentPicturebox, WizardController controller, IExtendedPresentationManager extendedPresentationManager, ISkinningManager skinningmanager, Kernel.WorkItemBase workItemBase, Label stepInfo, RefString refString, WizardView.SetButtonStatusDelegate setButtonStatusDelegate, Point initialInsertPos, int stepSpacing = 10)
      {
          InitializeComponent();

         this.parentPicturebox = parentPicturebox;
         this.parentController = controller;
         this.extendedPresentationManager = extendedPresentationManager;
         this.skinningManager = skinningmanager;

         // The default colour is (0,128,0). It is replaced when the active skin has an
         // ExtendedLinkLabel style with an ActivatedLinkColor parameter in HTML colour notation.
         linkColor = Color.FromArgb(0, 128, 0);

         if(skinningManager != null)
         {
             ISkinStyle skinStyle = skinningManager.ActiveSkin.FindStyle(elem => "ExtendedLinkLabel".Equals(elem.TargetType));

             if (skinStyle != null)
             {
                 if (skinStyle.CustomParameters.ContainsKey("ActivatedLinkColor"))
                 {
                     linkColor = ColorTranslator.FromHtml(skinStyle.CustomParameters["ActivatedLinkColor"].ToString());
                 }
             }
         }

         this.stepInfo = stepInfo;
         this.refString = refString;
         this.setButtonStatusDelegate = setButtonStatusDelegate;
         this.workItemBase = workItemBase;

         // The container is placed directly on the given picture box.
         Parent = this.parentPicturebox;
         
         this.stepSpacing = stepSpacing;
         insertPosition = initialInsertPos;

         // Stored once so that every StepLabel created here calls back into StepSelected.
         stepSelectedDelegate = StepSelected;

         // Set the Background to transparent, because we don't want the items to have the same background as the main picture box
         BackColor = Color.Transparent;
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing && !IsDisposed)
         {
            stepSelectedDelegate = null;
            setButtonStatusDelegate = null;
            refString = null;
            workItemBase = null;
            parentPicturebox = null;
            parentController = null;
            extendedPresentationManager = null;
            stepInfo = null;
         }

         if (disposing && (components != null))
         {
            components.Dispose();
         }

         base.Dispose(disposing);
      }

      public void AddStep(String stepText, object smartpart, int width)
      {
         StepSelectedDelegate currameth = this.stepSelectedDelegate;
         // The new step takes the current count as its ordinal, so steps are numbered 0, 1, 2 in
         // order of insertion.
         StepLabel step = new StepLabel(currameth, stepCount++);

         step.LinkColor = linkColor;

         // fill step and assign properties
         step.Innerlabel.Text = stepText;
         // StepSelected reads this tag as the string key into the controller's StepDictionary.
         step.Tag = smartpart;

         // insert and display step
         step.Location = insertPosition;
         step.Width = width;
         // The next step goes below this one plus the spacing; for example, a spacing of 10 and a
         // height of 13 move the insert point down by 23.
         insertPosition.Y = insertPosition.Y + stepSpacing + step.Height;
         step.Show();

         this.Controls.Add(step);
      }

      public void AddStepMoreLines(String stepText, object smartpart, int width)
      {
         StepSelectedDelegate currameth = this.stepSelectedDelegate;
         StepLabel step = new StepLabel(currameth, stepCount++);

         step.LinkColor = linkColor;

         char[] delimiterChars = {'\r', '\n' };

         step.Innerlabel.Text = stepText;   
         // The width is fixed before the heights are read, so the label keeps the step width.
         step.Innerlabel.Width = width;

         // The heights of one line of text, for the label and for the whole control, added once
         // per extra line below.
         int Increasepart = step.Innerlabel.Height;
         int IncreaseAll  = step.Height;

         String[] strTest = null;
         // Only the last Split is kept: it splits on CR or LF into at most five pieces, and the
         // last piece holds any rest unsplit.
         for( int i=1; i <= 5; i++)
         {
           strTest = stepText.Split(delimiterChars, i);
         }

         if (strTest != null)
         {
           for(int i=1; i < strTest.GetLength(0); i++)
           {
             // Empty pieces, such as the one between the CR and LF of a CRLF pair, add no height.
             // For example, "A\r\nB" gives "A", "" and "B", so the step grows by one line.
             if ( strTest[i].Length > 0 )
             {
               step.Innerlabel.Height = step.Innerlabel.Height + Increasepart;
               step.Height            = step.Height            + IncreaseAll;
             }
           }
         }
         
         step.Tag = smartpart;
         step.Location = insertPosition;
         step.Width = width;

         insertPosition.Y = insertPosition.Y + stepSpacing + step.Height;
         step.Show();

         this.Controls.Add(step);
      }

      public void RemoveAllSteps()
      {
         int count = Controls.Count;
         // Walks backward so that removing a control does not shift the indices still to visit;
         // only controls whose exact type is StepLabel are removed.
         for (int contr = count; contr > 0; contr--)
         {
            if (Controls[contr - 1].GetType() == typeof(StepLabel))
            {
               StepLabel label = (StepLabel)Controls[contr - 1];

               // Each removed step takes back the offset that adding it applied to the insert
               // position, but only while Y is still positive.
               if (insertPosition.Y > 0)
               {
                  insertPosition.Y = insertPosition.Y - (stepSpacing + label.Height);
               }

               if (stepCount > 0)
               {
                  stepCount--;
               }

               Controls.Remove(label);
            }
         }

         // -1 means that no step is current.
         stepCurrent = -1;
      }

      /// <summary>
      /// stepCurrent holds the ordinal of the selected step, or -1 before any selection.
      /// </summary>
      private int stepCount, stepCurrent = -1;
      readonly int stepSpacing;

      IExtendedPresentationManager extendedPresentationManager;

      ISkinningManager skinningManager;

      Point insertPosition;

      public void SelectNextStep()
      {
         // When the last step is current, stepCurrent + 1 equals stepCount, so GetStep finds no
         // label and nothing changes.
         if (stepCurrent < stepCount)
         {
            SelectStep(stepCurrent + 1);
         }
      }

      public void SelectPrevStep()
      {
         // Stops at the first step, ordinal 0.
         if (stepCurrent > 0)
         {
            SelectStep(stepCurrent - 1);
         }
      }

      public void SelectStep(int stepNumber)
      {
         // An unknown number is ignored, because GetStep then returns null.
         StepLabel sPart = GetStep(stepNumber);

         if (sPart != null)
         {
            StepSelected(sPart);
         }
      }

      WizardController parentController;
      PictureBox parentPicturebox;

      RefString refString;
      WizardView.SetButtonStatusDelegate setButtonStatusDelegate;
      Label stepInfo;

      StepSelectedDelegate stepSelectedDelegate;

      Kernel.WorkItemBase workItemBase;

      Color linkColor;

      private IContainer components;

      public void StepSelected(StepLabel selectedStepLabel)
      {
        // Validation runs against the step being left; with no current step, GetStep returns null
        // and validation passes.
        if (!FireStepValidating(GetStep(stepCurrent), selectedStepLabel, false))
        {
          return;
        }

        // All other steps are unmarked before the key check below, so if that check returns early,
        // no step stays marked.
        foreach (Object stepC in this.Controls)
        {
          if (stepC.GetType() == typeof(StepLabel))
          {
            StepLabel step = (StepLabel)stepC;
            if (step != selectedStepLabel)
            {
              step.SetSelection(false);
            }
          }
        }

        /// Internal check if the step dictionary contains at least the actual key
        if (!parentController.StepDictionary.ContainsKey(selectedStepLabel.Tag as String))
        {
          return;
        }

        // The presentation is looked up by the step's key info and resource handler key. Its Text
        // fills the step info label, falling back to the presentation key when the text is empty;
        // the label is cleared when no presentation is found.
        IPresentation tempPresObj = extendedPresentationManager.GetPresentation(parentController.StepDictionary[selectedStepLabel.Tag as String].PresentationKeyInfo, parentController.StepDictionary[selectedStepLabel.Tag as String].ResourceDataHandlerKeyInfo, (UIWorkItem)workItemBase);
        if (tempPresObj != null)
        {
          if (String.IsNullOrEmpty(tempPresObj.Text))
          {
            stepInfo.Text = parentController.StepDictionary[selectedStepLabel.Tag as String].PresentationKeyInfo;
          }
          else
          {
            stepInfo.Text = tempPresObj.Text;
          }
        }
        else
        {
          stepInfo.Text = String.Empty;
        }

        // Selects the desired Step
        parentController.OnStepSelected(selectedStepLabel.Tag as String);

        // The controller's handling may dispose this container; if so, the selection state is left
        // untouched.
        if (IsDisposed)
        {
          return;
        }
        
        selectedStepLabel.SetSelection(true);

        // Recorded after the controller callback, so during that callback stepCurrent still holds
        // the previous step.
        stepCurrent = selectedStepLabel.OrdinalNumber;

        // set the string referenz to the current selected wizardpage
        refString.Value = selectedStepLabel.Tag.ToString();

        // Execute the delegate to give the view the chance to update
        // Set Buttonstatus according to current state of wizard
        setButtonStatusDelegate();
      }

      public bool ValidateStep()
      {
         StepLabel currentStep = GetStep(stepCurrent);

         // The current step serves as both the current and the next key, so handlers see a check
         // of the step in place rather than a move.
         return FireStepValidating(currentStep, currentStep, false);
      }

      public void EnableOrDisableSteps(bool enableNextStep)
      {
         int deltaStep = 0;

         if (enableNextStep)
         {
            deltaStep = 1;
         }

         // For example, with stepCurrent 2 and enableNextStep true, steps 0 to 3 are enabled and
         // all later ones are disabled; without enableNextStep, steps 0 to 2 are enabled.
         for (int contr = 0; contr < stepCount; contr++)
         {
            StepLabel currentStep = GetStep(contr);

            if (contr <= stepCurrent + deltaStep)
            {
               currentStep.Innerlabel.Enabled = true;
            }
            else
            {
               currentStep.Innerlabel.Enabled = false;
            }
         }
      }

      /// <summary>
      /// Validates all steps
      /// </summary>
      /// <returns>false in case of failed validation</returns>
      internal bool ValidateAllSteps()
      {
          // All stops at the first step whose validation is cancelled, so later steps are not
          // validated; with no steps, it returns true.
          return Controls.OfType<StepLabel>().All(s => FireStepValidating(s, s, true));
      }

      private bool FireStepValidating(StepLabel currentStepLabel, StepLabel nextStepLabel, bool validateAll)
      {
         // A missing current step, or the controller's skip flag, lets any change pass without
         // raising the event.
         if (currentStepLabel == null || parentController.WizardSkipCurrentStepValidation)
         {
            return true;
         }

         StepCancelEventArgs arg = new StepCancelEventArgs()
         {
            CurrentStepKey = currentStepLabel.Tag as string,
            NextStepKey = nextStepLabel.Tag as string,
            Finishing = validateAll
         };

         // Copied to a local so that a handler unsubscribing between the null check and the call
         // cannot cause a null invocation.
         EventHandler<StepCancelEventArgs> eh = StepValidating;

         if (eh != null)
         {
            eh(this, arg);
         }

         // Passes unless some handler set Cancel.
         return arg.Cancel == false;
      }

      /// <summary>
      /// A linear search by ordinal among the child controls; returns null when no step has that
      /// number.
      /// </summary>
      private StepLabel GetStep(int stepNumber)
      {
         foreach (Object stepC in Controls)
         {
            StepLabel step = stepC as StepLabel;
            if (step != null && step.OrdinalNumber == stepNumber)
            {
               return step;
            }
         }

         return null;
      }

      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      }
   }
}
