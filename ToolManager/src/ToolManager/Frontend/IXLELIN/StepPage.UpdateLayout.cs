/*
 * Recomputes, in one static pass over a StepPage, which controls are dimmed, enabled, visible or
 * expanded. It works from the page's trigger and rate states and from the UnscrewModeState,
 * deltaRateState and currentInsteadOfTorque flags. The blocks run in a fixed order, and several
 * controls are written by more than one block, such as MsetCanvas, MGr_Base, MrateCanvas, the
 * Curve elements and IExpander, so the last block to touch a control decides its final state. An
 * active block gets an opaque black OpacityMask and enabled value panels, and an inactive one gets
 * a mask with alpha 95 and disabled panels. Some branches also read GUI parameters of the step and
 * the tool's firmware version, and two branches write trace output when the limit graphic is
 * hidden.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using toolmanager.Parameter;
using System.Windows.Forms.DataVisualization.Charting;

namespace toolmanager.Frontend.IXLELIN
{
    /// <summary>
    /// Interaction logic for StepPage.xaml
    /// </summary>
    public partial class StepPage : UserControl
    {
    

    /// <summary>
    /// Static, so every control is reached through the stepPage argument, while
    /// currentInsteadOfTorque is read without it and is therefore a static member. Branches that
    /// set only one control of a pair leave the other as an earlier call or block left it.
    /// </summary>
    private static void updateLayout(StepPage stepPage)
    {

      // The Edge marker is shown only while MSwitchTriggerState is Triggered; otherwise it is
      // collapsed and its transform is left as it was.
      if (stepPage.MSwitchTriggerState == Triggered)
      {
		  stepPage.Edge.Visibility = Visibility.Visible;
          // A new ScaleTransform is assigned on every call, so the casts below always find a
          // ScaleTransform, whatever transform the element had before.
          stepPage.Edge.RenderTransform = new ScaleTransform();
          ((ScaleTransform)stepPage.Edge.RenderTransform).ScaleX = 2;
          // A FIRST_OR_SECOND_EDGE value of 0 gives ScaleY +2, and any other value, for example 1,
          // gives -2, which draws the marker mirrored vertically at the same doubled size.
          if (stepPage.step.getGuiParameter("FIRST_OR_SECOND_EDGE").numberValue == 0)
          {
              ((ScaleTransform)stepPage.Edge.RenderTransform).ScaleY = +2;
          }
          else
          {
              ((ScaleTransform)stepPage.Edge.RenderTransform).ScaleY = -2;
          }
      }
      else
      {
		  stepPage.Edge.Visibility = Visibility.Collapsed;

      }
       
      //m - Activ Blöcke
      if (stepPage.MATriggerState == Triggered)
      {
          
          // A black brush with alpha 255 keeps the panel fully opaque, while the inactive branch
          // uses alpha 95, about 37 percent, to dim it. Both panels of a pair are always switched
          // together.
          stepPage.MpPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
          stepPage.MpPanel1.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
          stepPage.MpValuePanel.IsEnabled = true;
          stepPage.MpValuePanel1.IsEnabled = true;
          stepPage.MsetCanvas.Visibility = Visibility.Visible;
          stepPage.MpPicStackPanel.Visibility = Visibility.Visible;
          // In unscrew mode both Mz panels are shown beside an active M-A block; outside it both
          // are collapsed.
          if (stepPage.UnscrewModeState)
          {
              stepPage.MzPanel.Visibility = Visibility.Visible;
              stepPage.MzPanel1.Visibility = Visibility.Visible;
          }
          else
          {
              stepPage.MzPanel.Visibility = Visibility.Collapsed;
              stepPage.MzPanel1.Visibility = Visibility.Collapsed;
          }

          // With deltaRateState set, both percent buttons are collapsed. Their IsEnabled is
          // decided later by the MisRateState block.
          if (stepPage.deltaRateState)
          {
              stepPage.PercentButton.Visibility = Visibility.Collapsed;
              stepPage.PercentButton1.Visibility = Visibility.Collapsed;
          }
          
          else
          {
              stepPage.PercentButton.Visibility = Visibility.Visible;
              stepPage.PercentButton1.Visibility = Visibility.Visible;
          }
          
          // Only the rate expander that matches currentInsteadOfTorque is made visible here; the
          // other keeps whatever visibility it had.
          if (currentInsteadOfTorque)
          {
              stepPage.IrateExpander.Visibility = Visibility.Visible;
          }
          else
          {
              stepPage.MrateExpander.Visibility = Visibility.Visible;
          }

      }
      else
      {
          //m - Inactive Blöcke Trigger M
          stepPage.MpPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
          stepPage.MpPanel1.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
          stepPage.MpValuePanel.IsEnabled = false;
          stepPage.MpValuePanel1.IsEnabled = false;
          // MsetCanvas is shared with the I-A block, which sets it again further down with the
          // mirrored test. The final result is visible whenever MATriggerState or IATriggerState
          // is Triggered.
          if (stepPage.IATriggerState == Triggered)
          {
              stepPage.MsetCanvas.Visibility = Visibility.Visible;
              }
          else
          {
              stepPage.MsetCanvas.Visibility = Visibility.Collapsed;
          }
          stepPage.MpPicStackPanel.Visibility = Visibility.Collapsed;
          // When MisRateState is Triggered, both Mz panels are hidden. Otherwise only the panel
          // for the current mode is shown, MzPanel for torque and MzPanel1 for current, and the
          // other keeps its previous visibility.
          if (stepPage.MisRateState == Triggered)
          {
              stepPage.MzPanel.Visibility = Visibility.Collapsed;
              stepPage.MzPanel1.Visibility = Visibility.Collapsed;
          }
          else if (!currentInsteadOfTorque)
          {
              stepPage.MzPanel.Visibility = Visibility.Visible;  
          }
          else
          {
              stepPage.MzPanel1.Visibility = Visibility.Visible;  
          }
          stepPage.PercentButton.Visibility = Visibility.Collapsed;
          stepPage.PercentButton1.Visibility = Visibility.Collapsed;

          // With deltaRateState set, the rate expander of the active mode is collapsed and its
          // power button switched off. The cleared MisPowerButton state is read again by the
          // MGr_Base tests further down in this same call.
          if (stepPage.deltaRateState)
          {
              if (currentInsteadOfTorque)
              {
                  stepPage.IrateExpander.Visibility = Visibility.Collapsed;
                  stepPage.MisPowerButton1.PowerIsOn = false;
              }
              else
              {
                  stepPage.MrateExpander.Visibility = Visibility.Collapsed;
                  stepPage.MisPowerButton.PowerIsOn = false;
              }
          }
          else
          {
              if (currentInsteadOfTorque)
              {
                  stepPage.IrateExpander.Visibility = Visibility.Visible;  
              }
              else
              {
                  stepPage.MrateExpander.Visibility = Visibility.Visible;  
              }
          }
      }

      //m - shut off bockk
      if (stepPage.MSTriggerState == Triggered)
      {
          stepPage.MsPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
          stepPage.MsPanel1.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
          stepPage.MsValuePanel.IsEnabled = true;
          stepPage.MsValuePanel1.IsEnabled = true;
          // An active S block swaps MstartRestAxis for WstartAxis; the branches below only
          // position WstartAxis and choose its rest segments.
          stepPage.MstartRestAxis.Visibility = Visibility.Collapsed;
          stepPage.WstartAxis.Visibility = Visibility.Visible;
          // WstartAxis sits 71.5 from the bottom when MUTriggerState is Triggered, 54.5 in unscrew
          // mode and 0 otherwise. The MU branch does not touch the bottom of MsetCanvas or
          // WstartAxis2Rest, so both keep their earlier values.
          if (stepPage.MUTriggerState == Triggered)
          {
              Canvas.SetBottom(stepPage.WstartAxis, 71.5);
              // This branch is reached only with MUTriggerState Triggered, and that state is one
              // of the alternatives tested, so on this path the test passes and WstartAxis1Rest is
              // shown.
              if (stepPage.WATriggerState == Triggered
                  || stepPage.WOTriggerState == Triggered
                  || stepPage.WisRateState == Triggered
                  || stepPage.MUTriggerState == Triggered
                  || stepPage.GATriggerState == Triggered
                  || stepPage.GisRateState == Triggered)
              {
                  stepPage.WstartAxis1Rest.Visibility = Visibility.Visible;
              }
              else
              {
                  stepPage.WstartAxis1Rest.Visibility = Visibility.Collapsed;
              }
          }
          else if (stepPage.UnscrewModeState)
          {
              Canvas.SetBottom(stepPage.WstartAxis, 54.5);
              // In unscrew mode MsetCanvas is moved to -105 together with the raised axis; the
              // plain branch below puts both back at 0.
              Canvas.SetBottom(stepPage.MsetCanvas, -105);
              stepPage.WstartAxis1Rest.Visibility = Visibility.Collapsed;
              stepPage.WstartAxis2Rest.Visibility = Visibility.Visible;
          }
          else
          {
              Canvas.SetBottom(stepPage.WstartAxis, 0);
              Canvas.SetBottom(stepPage.MsetCanvas, 0);
              stepPage.WstartAxis1Rest.Visibility = Visibility.Collapsed;
              stepPage.WstartAxis2Rest.Visibility = Visibility.Collapsed;
          }

      }
      else
      {
          //m inactive S
          stepPage.MsPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
          stepPage.MsPanel1.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
          stepPage.MsValuePanel.IsEnabled = false;
          stepPage.MsValuePanel1.IsEnabled = false;
          // An inactive S block shows MstartRestAxis and hides WstartAxis and both rest segments,
          // in every mode.
          stepPage.MstartRestAxis.Visibility = Visibility.Visible;
          stepPage.WstartAxis.Visibility = Visibility.Collapsed;
          stepPage.WstartAxis1Rest.Visibility = Visibility.Collapsed;
          stepPage.WstartAxis2Rest.Visibility = Visibility.Collapsed;
      }


      //m - MAx Schalter
      if (stepPage.MOTriggerState == Triggered && ((stepPage.MATriggerState == Disable && stepPage.MisRateState == Disable)
      || (stepPage.MATriggerState == Triggered && stepPage.UnscrewModeState)))
      {
          // The Mz limit block is active only when MOTriggerState is Triggered and either
          // MATriggerState and MisRateState both equal Disable, or MATriggerState is Triggered in
          // unscrew mode. For example, MO Triggered and MA Triggered with unscrew mode off takes
          // the inactive branch. The Curve O block repeats the same test.
          stepPage.MzPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
          stepPage.MzPanel1.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
          stepPage.MzValuePanel.IsEnabled = true;
          stepPage.MzValuePanel1.IsEnabled = true;
          stepPage.MlimitPicStackPanel.Visibility = Visibility.Visible;
          stepPage.MGr_Base.Visibility = Visibility.Visible;
      }
      else
      {
          stepPage.MzPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
          stepPage.MzPanel1.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
          stepPage.MzValuePanel.IsEnabled = false;
          stepPage.MzValuePanel1.IsEnabled = false;
          // When the limit block is inactive and IOTriggerState is Triggered, the limit graphic
          // stays shown. Otherwise it is hidden when MisPowerButton is on or RESERVE_085_12 equals
          // 1, which is what the second test reduces to, and in any other case it is left
          // unchanged.
          if (stepPage.IOTriggerState == Triggered)
          {
              stepPage.MGr_Base.Visibility = Visibility.Visible;
              stepPage.MlimitPicLabel.Visibility = Visibility.Visible;
              stepPage.MlimitPicStackPanel.Visibility = Visibility.Visible;
          }
          else if (stepPage.MisPowerButton.PowerIsOn || (!stepPage.MisPowerButton.PowerIsOn && stepPage.step.getGuiParameter("RESERVE_085_12").numberValue == 1))
          {
              stepPage.MGr_Base.Visibility = Visibility.Collapsed;
              stepPage.MlimitPicStackPanel.Visibility = Visibility.Collapsed;
              stepPage.MlimitPicLabel.Visibility = Visibility.Collapsed;
              // Trace output records the power button state and the RESERVE_085_12 value that led
              // to hiding the limit graphic.
              Trace.WriteLine("########################## Flimit ausblenden 2 #####################################");
              Trace.Write("MisPowerButton ");
              Trace.WriteLine(stepPage.MisPowerButton.PowerIsOn);
              Trace.Write("RESERVE_085_12 ");
              Trace.WriteLine(stepPage.step.getGuiParameter("RESERVE_085_12").numberValue);
              Trace.WriteLine("");
              }
      }

      //Mu Block
      if (stepPage.MUTriggerState == Triggered)
      {
          // An active MU block enables both Muz panel pairs and shows MUGr_Base. The curve choice
          // is made by the Mz Limit Curve block at the end.
          stepPage.MuzPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
          stepPage.MuzValuePanel.IsEnabled = true;
          stepPage.MuzPanel1.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
          stepPage.MuzValuePanel1.IsEnabled = true;
          stepPage.MUGr_Base.Visibility = Visibility.Visible;
      }
      else
      {
          stepPage.MuzPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
          stepPage.MuzValuePanel.IsEnabled = false;
          stepPage.MuzPanel1.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
          stepPage.MuzValuePanel1.IsEnabled = false;
          stepPage.MUGr_Base.Visibility = Visibility.Collapsed;
          // The Mz Limit Curve block near the end sets all three Curve elements on every call, so
          // its choice is the one that stays.
          stepPage.Curve0.Visibility = Visibility.Visible;
          stepPage.Curve1.Visibility = Visibility.Collapsed;
          stepPage.Curve2.Visibility = Visibility.Collapsed;
      }


      //m - Winke Active
      if (stepPage.TATriggerState == Triggered)
      {
          // An active T-A block hides TzPanel. When the block is inactive, TzPanel is shown unless
          // TisRateState is Triggered.
          stepPage.TpPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
          stepPage.TpValuePanel.IsEnabled = true;
          stepPage.TsetCanvas.Visibility = Visibility.Visible;
          stepPage.TzPanel.Visibility = Visibility.Collapsed;
      }
      else
      {
          stepPage.TpPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
          stepPage.TpValuePanel.IsEnabled = false;
          stepPage.TsetCanvas.Visibility = Visibility.Collapsed;

          if (stepPage.TisRateState != Triggered)
          {
              stepPage.TzPanel.Visibility = Visibility.Visible;  
          }
          else
          {
              stepPage.TzPanel.Visibility = Visibility.Collapsed;
          }
      }

      // The TO limit takes effect only while TisRateState is not Triggered, the same rule that
      // decides TzPanel's visibility above.
      if (stepPage.TOTriggerState == Triggered && stepPage.TisRateState != Triggered)
      {
          stepPage.TzPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
          stepPage.TzValuePanel.IsEnabled = true;
          stepPage.TGr_Base.Visibility = Visibility.Visible;
      }
      else
      {
          stepPage.TzPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
          stepPage.TzValuePanel.IsEnabled = false;
          stepPage.TGr_Base.Visibility = Visibility.Collapsed;
      }

      //Curve A
      if (stepPage.IATriggerState == Triggered)
      {
          // An active I-A block shows MsetCanvas regardless of the M-A block. The else branch
          // keeps MsetCanvas visible when MATriggerState is Triggered, so the two blocks together
          // give "MA or IA".
          stepPage.IpPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
          stepPage.IpValuePanel.IsEnabled = true;
          stepPage.IzPanel.Visibility = Visibility.Collapsed;
          stepPage.MsetCanvas.Visibility = Visibility.Visible;
          stepPage.IpPicStackPanel.Visibility = Visibility.Visible;
          if(stepPage.deltaRateState)
          {
              stepPage.PercentCurrentButton.Visibility = Visibility.Collapsed;
          }
          else
          {
              stepPage.PercentCurrentButton.Visibility = Visibility.Visible;
          }
          // IrateExpander follows I-A here only in torque mode; in current mode the M-A block
          // above has already decided it.
          if (!currentInsteadOfTorque)
          {
              stepPage.IrateExpander.Visibility = Visibility.Visible;
          }
      }
      else
      {
          stepPage.IpPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
          stepPage.IpValuePanel.IsEnabled = false;
          if (stepPage.MATriggerState == Triggered)
          {
              stepPage.MsetCanvas.Visibility = Visibility.Visible;
          }
          else
          {
              stepPage.MsetCanvas.Visibility = Visibility.Collapsed;
          }
          stepPage.IpPicStackPanel.Visibility = Visibility.Collapsed;
          if (stepPage.IisRateState != Triggered)
          {
              stepPage.IzPanel.Visibility = Visibility.Visible;  
          }
          else
          {
              stepPage.IzPanel.Visibility = Visibility.Collapsed;
          }
          stepPage.PercentCurrentButton.Visibility = Visibility.Collapsed;
          // As in the M-A block, deltaRateState collapses IrateExpander and turns off
          // IisPowerButton, but only in torque mode.
          if (stepPage.deltaRateState)
          {
              if (!currentInsteadOfTorque)
              {
                  stepPage.IrateExpander.Visibility = Visibility.Collapsed;
                  stepPage.IisPowerButton.PowerIsOn = false;
              }
          }
          else
          {
              if (!currentInsteadOfTorque)
              {
                  stepPage.IrateExpander.Visibility = Visibility.Visible;
              }
          }
      }

      //Curve O
      if (stepPage.IOTriggerState == Triggered
          && stepPage.IisRateState != Triggered)
      {
          // MGr_Base is shared with the Mz limit, so an active IO limit shows it here even if the
          // Mz block hid it.
          stepPage.IzPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
          stepPage.IzValuePanel.IsEnabled = true;
          stepPage.MGr_Base.Visibility = Visibility.Visible;
          stepPage.IlimitPicStackPanel.Visibility = Visibility.Visible;
      }
      else
      {
          stepPage.IzPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
          stepPage.IzValuePanel.IsEnabled = false;
          // Repeats the Mz limit test so MGr_Base stays visible while that block is active.
          // Otherwise the graphic is hidden when MisPowerButton is off or RESERVE_085_12 equals 1,
          // which is what the second test reduces to, and in any other case it is left as it was.
          if(stepPage.MOTriggerState == Triggered && ((stepPage.MATriggerState == Disable && stepPage.MisRateState == Disable)
          || (stepPage.MATriggerState == Triggered && stepPage.UnscrewModeState)))
          {
              stepPage.MGr_Base.Visibility = Visibility.Visible;
          }

          else if (!stepPage.MisPowerButton.PowerIsOn || (stepPage.MisPowerButton.PowerIsOn && stepPage.step.getGuiParameter("RESERVE_085_12").numberValue == 1))   
          {
              stepPage.MGr_Base.Visibility = Visibility.Collapsed;
              Trace.WriteLine("########################## Flimit ausblenden 1 #####################################");
              Trace.Write("MisPowerButton ");
              Trace.WriteLine(stepPage.MisPowerButton.PowerIsOn);
              Trace.Write("RESERVE_085_12 ");
              Trace.WriteLine(stepPage.step.getGuiParameter("RESERVE_085_12").numberValue);
              Trace.WriteLine("");
          }

          // IlimitPicStackPanel is collapsed in every inactive case, whatever happens to MGr_Base.
          stepPage.IlimitPicStackPanel.Visibility = Visibility.Collapsed;
      }

      //ContactSwitchBlock
      if (stepPage.ContactSwitchTriggerState == Triggered)
      {
          // Within this method the contact block only dims or enables its own panel and value
          // panel.
          stepPage.ContactPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
          stepPage.ContactValuePanel.IsEnabled = true;
      }
      else
      {
          stepPage.ContactPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
          stepPage.ContactValuePanel.IsEnabled = false;
      }

      //Winkel A
      if (stepPage.WATriggerState == Triggered)
      {
          stepPage.WpPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
          stepPage.WpValuePanel.IsEnabled = true;
          stepPage.WsetCanvas.Visibility = Visibility.Visible;
          stepPage.WzPanel.Visibility = Visibility.Collapsed;
          // A collapsed WrateExpander is made visible, while one that is Hidden stays Hidden.
          if(stepPage.WrateExpander.Visibility == Visibility.Collapsed)
              {
                  stepPage.WrateExpander.Visibility = Visibility.Visible;
              }
          if(stepPage.deltaRateState) 
          {
              stepPage.PercentAngleButton.Visibility = Visibility.Collapsed;
          }
          else
          {
              stepPage.PercentAngleButton.Visibility = Visibility.Visible;
          }
      }
      else
      {
          stepPage.WpPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
          stepPage.WpValuePanel.IsEnabled = false;
          stepPage.WsetCanvas.Visibility = Visibility.Collapsed;
          if (stepPage.WisRateState != Triggered)
          {
              stepPage.WzPanel.Visibility = Visibility.Visible;  
          }
          else
          {
              stepPage.WzPanel.Visibility = Visibility.Collapsed;
          }
          stepPage.PercentAngleButton.Visibility = Visibility.Collapsed;
          // Without deltaRateState, WrateExpander stays visible while W-A is inactive. With it,
          // the expander is collapsed and WisPowerButton turned off.
          if (!stepPage.deltaRateState)
          {
              stepPage.WrateExpander.Visibility = Visibility.Visible;
          }
          else
          {
              stepPage.WrateExpander.Visibility = Visibility.Collapsed;
              stepPage.WisPowerButton.PowerIsOn = false;
          }
      }

      //Winkel O
      if (stepPage.WOTriggerState == Triggered
          && stepPage.WisRateState != Triggered)
      {
          // WGr_Base is shown only while WOTriggerState is Triggered and WisRateState is not.
          stepPage.WzPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
          stepPage.WzValuePanel.IsEnabled = true;
          stepPage.WGr_Base.Visibility = Visibility.Visible;
      }
      else
      {
          stepPage.WzPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
          stepPage.WzValuePanel.IsEnabled = false;
          stepPage.WGr_Base.Visibility = Visibility.Collapsed;
      }
      //Gradient A
      if (stepPage.GATriggerState == Triggered)
      {
          // The G-A block only dims or enables GpPanel; GExpander is set from the same state at
          // the end.
          stepPage.GpPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
          stepPage.GpValuePanel.IsEnabled = true;
      }
      else
      {
          stepPage.GpPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
          stepPage.GpValuePanel.IsEnabled = false;
      }

      // MrateCanvas and MrateCanvasValues are shared with the IisRateState block below, which
      // repeats the test with the roles swapped. Both therefore end visible when either rate state
      // is Triggered.
      if (stepPage.MisRateState == Triggered)
      {
          stepPage.MrateCanvas.Visibility = Visibility.Visible;
          stepPage.MrateCanvasValues.Visibility = Visibility.Visible;
          // The min and max pictures are shown only for a Triggered rate without deltaRateState.
          if (stepPage.deltaRateState)
          {
              stepPage.MmaxPicStackPanel.Visibility = Visibility.Collapsed;
              stepPage.MminPicStackPanel.Visibility = Visibility.Collapsed;
          }
          else
          {
              stepPage.MmaxPicStackPanel.Visibility = Visibility.Visible;
              stepPage.MminPicStackPanel.Visibility = Visibility.Visible;
          }
          // The rate expander of the current mode opens and closes with this rate, so in current
          // mode IrateExpander follows MisRateState.
          if (currentInsteadOfTorque)
          {
              stepPage.IrateExpander.IsExpanded = true;
          }
          else
          {
              stepPage.MrateExpander.IsExpanded = true;
          }
          stepPage.MisPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
          stepPage.MisValuePanel.IsEnabled = true;
          stepPage.MisPanelPercent.IsEnabled = true;
          // The percent and method buttons are enabled along with the panels. Their visibility is
          // set by the M-A block and the Mz Limit Curve block.
          stepPage.PercentButton.IsEnabled = true;
          stepPage.MethodButton.IsEnabled = true;
          stepPage.MisPanel1.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
          stepPage.MisValuePanel1.IsEnabled = true;
          stepPage.MisPanelPercent1.IsEnabled = true;
          stepPage.PercentButton1.IsEnabled = true;
          stepPage.MethodButton3.IsEnabled = true;

      }
      else
      {
          // MrateCanvas stays visible for IisRateState even when MisRateState is not Triggered.
          if (stepPage.IisRateState == Triggered)
          {
              stepPage.MrateCanvas.Visibility = Visibility.Visible;
              stepPage.MrateCanvasValues.Visibility = Visibility.Visible;
          }
          else
          {
              stepPage.MrateCanvas.Visibility = Visibility.Collapsed;
              stepPage.MrateCanvasValues.Visibility = Visibility.Collapsed;
          }
          stepPage.MmaxPicStackPanel.Visibility = Visibility.Collapsed;
          stepPage.MminPicStackPanel.Visibility = Visibility.Collapsed;
          if (currentInsteadOfTorque)
          {
              stepPage.IrateExpander.IsExpanded = false;
          }
          else
          {
              stepPage.MrateExpander.IsExpanded = false;
          }
          stepPage.MisPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
          stepPage.MisValuePanel.IsEnabled = false;
          stepPage.MisPanelPercent.IsEnabled = false;
          stepPage.PercentButton.IsEnabled = false;
          stepPage.MethodButton.IsEnabled = false;
          stepPage.MisPanel1.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
          stepPage.MisValuePanel1.IsEnabled = false;
          stepPage.MisPanelPercent1.IsEnabled = false;
          stepPage.PercentButton1.IsEnabled = false;
          stepPage.MethodButton3.IsEnabled = false;
      }

      if (stepPage.WisRateState == Triggered)
      {
          stepPage.WrateCanvas.Visibility = Visibility.Visible;
          // WrateExpander opens and closes with WisRateState, independent of the visibility chosen
          // in the W-A block.
          stepPage.WrateExpander.IsExpanded = true;

          stepPage.WisPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
          stepPage.WisValuePanel.IsEnabled = true;
          stepPage.WisPanelPercent.IsEnabled = true;
          stepPage.PercentAngleButton.IsEnabled = true;
          stepPage.MethodButton1.IsEnabled = true;
          // As for M, the W min and max pictures are hidden while deltaRateState is set.
          if (stepPage.deltaRateState)
          {
              stepPage.WminPicStackPanel.Visibility = Visibility.Collapsed;
              stepPage.WmaxPicStackPanel.Visibility = Visibility.Collapsed;
          }
          else
          {
              stepPage.WminPicStackPanel.Visibility = Visibility.Visible;
              stepPage.WmaxPicStackPanel.Visibility = Visibility.Visible;
          }
      }
      else
      {
          stepPage.WrateCanvas.Visibility = Visibility.Collapsed;
          stepPage.WrateExpander.IsExpanded = false;

          stepPage.WisPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
          stepPage.WisValuePanel.IsEnabled = false;
          stepPage.WisPanelPercent.IsEnabled = false;
          stepPage.PercentAngleButton.IsEnabled = false;
          stepPage.MethodButton1.IsEnabled = false;
      }

      if (stepPage.GisRateState == Triggered)
      {
          stepPage.GrateExpander.IsExpanded = true;
          stepPage.GisPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
          stepPage.GisPanelPercent.IsEnabled = true;
      }
      else
      {
          stepPage.GrateExpander.IsExpanded = false;
          stepPage.GisPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
          stepPage.GisPanelPercent.IsEnabled = false;
      }

      // This repeats the shared canvas logic, so the result matches the MisRateState block:
      // visible if either rate is Triggered.
      if (stepPage.IisRateState == Triggered)
      {
          stepPage.MrateCanvas.Visibility = Visibility.Visible;
          stepPage.MrateCanvasValues.Visibility = Visibility.Visible;
          if (stepPage.deltaRateState)
          {
              stepPage.ImaxPicStackPanel.Visibility = Visibility.Collapsed;
              stepPage.IminPicStackPanel.Visibility = Visibility.Collapsed;
          }
          else
          {
              stepPage.ImaxPicStackPanel.Visibility = Visibility.Visible;
              stepPage.IminPicStackPanel.Visibility = Visibility.Visible;
          }
          // IisRateState opens IrateExpander only in torque mode; in current mode the MisRateState
          // block has already set it.
          if (!currentInsteadOfTorque)
          {
              stepPage.IrateExpander.IsExpanded = true;
          }
          
          
          stepPage.IisPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
          stepPage.IisValuePanel.IsEnabled = true;
          stepPage.IisPanelPercent.IsEnabled = true;
          stepPage.MethodButton2.IsEnabled = true;
          stepPage.PercentCurrentButton.IsEnabled = true;
      }
      else
      {
          if (stepPage.MisRateState == Triggered)
          {
              stepPage.MrateCanvas.Visibility = Visibility.Visible;
              stepPage.MrateCanvasValues.Visibility = Visibility.Visible;
          }
          else
          {
              stepPage.MrateCanvas.Visibility = Visibility.Collapsed;
              stepPage.MrateCanvasValues.Visibility = Visibility.Collapsed;
          }
          stepPage.ImaxPicStackPanel.Visibility = Visibility.Collapsed;
          stepPage.IminPicStackPanel.Visibility = Visibility.Collapsed;
          if (!currentInsteadOfTorque)
          {
              stepPage.IrateExpander.IsExpanded = false;
          }
          
          
          stepPage.IisPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
          stepPage.IisValuePanel.IsEnabled = false;
          stepPage.IisPanelPercent.IsEnabled = false;
          stepPage.MethodButton2.IsEnabled = false;
          stepPage.PercentCurrentButton.IsEnabled = false;
      }
      //Torque Gradient A
      if (stepPage.TisRateState == Triggered)
      {
          // TrateCanvas, TrateExpander and the Tis panel all follow TisRateState together.
          stepPage.TrateCanvas.Visibility = Visibility.Visible;
          stepPage.TrateExpander.IsExpanded = true;
          stepPage.TisPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
          stepPage.TisValuePanel.IsEnabled = true;
      }
      else
      {
          stepPage.TrateCanvas.Visibility = Visibility.Collapsed;
          stepPage.TrateExpander.IsExpanded = false;
          stepPage.TisPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
          stepPage.TisValuePanel.IsEnabled = false;
      }

      //Mz Limit Curve
      if (stepPage.UnscrewModeState)
      {
          // Unscrew mode forces Curve2 and hides MuzPanel. Hidden, unlike Collapsed, keeps each
          // method button's layout space.
          stepPage.Curve0.Visibility = Visibility.Collapsed;
          stepPage.Curve1.Visibility = Visibility.Collapsed;
          stepPage.Curve2.Visibility = Visibility.Visible;
          stepPage.MuzPanel.Visibility = Visibility.Collapsed;
          stepPage.MethodButton.Visibility = Visibility.Hidden;
          stepPage.MethodButton1.Visibility = Visibility.Hidden;
          stepPage.MethodButton2.Visibility = Visibility.Hidden;
          stepPage.MethodButton3.Visibility = Visibility.Hidden;
      }
      else
      {
          // MuzPanel is shown only in torque mode; in current mode outside unscrew mode its
          // visibility is left unchanged.
          if (!currentInsteadOfTorque)
          {
              stepPage.MuzPanel.Visibility = Visibility.Visible;
          }
          // Curve1 marks an active MU block and Curve0 an inactive one. After this block exactly
          // one of the three curves is visible.
          if (stepPage.MUTriggerState == Triggered)
          {
              stepPage.Curve0.Visibility = Visibility.Collapsed;
              stepPage.Curve1.Visibility = Visibility.Visible;
              stepPage.Curve2.Visibility = Visibility.Collapsed;
          }
          else
          {
              stepPage.Curve0.Visibility = Visibility.Visible;
              stepPage.Curve1.Visibility = Visibility.Collapsed;
              stepPage.Curve2.Visibility = Visibility.Collapsed;
          }
          // A compareFWVersion result of 0 or more shows MethodButton, MethodButton1 and
          // MethodButton3 and keeps MethodButton2 Hidden. A negative result hides all four.
          if (stepPage.tool.compareFWVersion(Tool.V2_2_6_11) >= 0)
              {
                  stepPage.MethodButton.Visibility = Visibility.Visible;
                  stepPage.MethodButton1.Visibility = Visibility.Visible;
                  stepPage.MethodButton2.Visibility = Visibility.Hidden;
                  stepPage.MethodButton3.Visibility = Visibility.Visible;
              }
              else
              {
                  stepPage.MethodButton.Visibility = Visibility.Hidden;
                  stepPage.MethodButton1.Visibility = Visibility.Hidden;
                  stepPage.MethodButton2.Visibility = Visibility.Hidden;
                  stepPage.MethodButton3.Visibility = Visibility.Hidden;
              }

      }
      //m Expander
      if (stepPage.MATriggerState == Triggered
      || stepPage.MSTriggerState == Triggered
      || (stepPage.MOTriggerState == Triggered && stepPage.MisRateState == Disable)
      || stepPage.MUTriggerState == Triggered
      || stepPage.MSwitchTriggerState == Triggered)
      {
          // MExpander opens when any M block is active; the MO limit counts only while
          // MisRateState equals Disable.
          stepPage.MExpander.IsExpanded = true;
      }
      else
      {
          stepPage.MExpander.IsExpanded = false;
      }

      //w Expander
      if (stepPage.WATriggerState == Triggered
      || (stepPage.WOTriggerState == Triggered && stepPage.WisRateState == Disable))
      {
          // WExpander opens under the same rule for W: W-A active, or WO Triggered with
          // WisRateState equal to Disable.
          stepPage.WExpander.IsExpanded = true;
      }
      else
      {
          stepPage.WExpander.IsExpanded = false;
      }

      //i Expander
      if (stepPage.IATriggerState == Triggered
      || (stepPage.IOTriggerState == Triggered && stepPage.IisRateState == Disable))
      {
          // IExpander opens when I-A is active, or when IO is Triggered with IisRateState equal to
          // Disable.
          stepPage.IExpander.IsExpanded = true;
      }
      else
      {
          stepPage.IExpander.IsExpanded = false;
      }

      if (currentInsteadOfTorque)
      {
          if (stepPage.MATriggerState == Triggered
          || stepPage.MSTriggerState == Triggered
          || (stepPage.MOTriggerState == Triggered && stepPage.MisRateState == Disable)
          || stepPage.MUTriggerState == Triggered
          || stepPage.MSwitchTriggerState == Triggered)
          {
              stepPage.IExpander.IsExpanded = true;
          }
          else
          {
              stepPage.IExpander.IsExpanded = false;
          }
      }
     
      //g Expander
      if (stepPage.GATriggerState == Triggered)
      {
          stepPage.GExpander.IsExpanded = true;
      }
      else
      {
          stepPage.GExpander.IsExpanded = false;
      }

      //t Expander
      if (stepPage.TATriggerState == Triggered
      || (stepPage.TOTriggerState == Triggered && stepPage.TisRateState == Disable))
      {
          // TExpander opens when T-A is active, or when TO is Triggered with TisRateState equal to
          // Disable.
          stepPage.TExpander.IsExpanded = true;
      }
      else
      {
          stepPage.TExpander.IsExpanded = false;
      }
    }  

 
  }
}
