  /*
   * Code-behind handlers for a tool setup control that move user input into the shared tool's
   * parameters and react to tab changes. Selecting the adjustment, DMS or date tab queues a
   * background updater on the thread pool, guarded by flags on tool.environment so each updater is
   * queued once until its tab is left. Other handlers apply voltage presets, push bit-parameter
   * edits to their bindings, refresh torque displays after a multiplier change, and cycle LED
   * pattern values. The barcode handler joins WLAN setup parameters into a telegram, encrypts its
   * tail with AES and shows it through a DataMatrix window.
   */
  namespace toolmanager
{

	using Parameter;
	using System;
	using Threads;
	using System.Windows;
	using System.Windows.Controls;
	using System.Threading;

	namespace Frontend 
	{
		public partial class Setup : System.Windows.Controls.UserControl
		{
			//TABCONTROL
			private void SetupTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
			{
				if ((AdjustmentTabItem.IsSelected == true) || (DMSTabItem.IsSelected == true))
				{
					// The flag keeps repeated selection events from queuing a second AdjustUpdater
					// while one is already queued; clearing it below lets a later visit queue a
					// fresh one.
					if ((tool != null) && (tool.environment.adjustionIsActive == false))
					{
						tool.environment.adjustionIsActive = true;
						ThreadPool.QueueUserWorkItem(Tool.AdjustUpdater, tool);
					}
				}
				else
				{
					if (tool != null)
					{
						tool.environment.adjustionIsActive = false;
					}
				}
				// The date updater follows the same one-at-a-time flag rule, independent of the
				// adjustment flag.
				if ((DateTabItem.IsSelected == true) && (tool != null) && (tool.environment.readDateIsActive == false))
				{
					if (tool != null)
					{
						tool.environment.readDateIsActive = true;
						ThreadPool.QueueUserWorkItem(Tool.DateUpdater, tool);
					}
				}
				else
				{
					if (tool != null)
					{
						tool.environment.readDateIsActive = false;
					}
				}
			}

			//BITPARAMETERS
			private void TextBoxLostFocusBitParam(object sender, RoutedEventArgs e)
			{
				TextBox tmpTextBox;
				tmpTextBox = (sender as TextBox);
				// Commits the edited text to the bound parameter when focus leaves; text boxes
				// with no Text binding are left alone.
				System.Windows.Data.BindingExpression tmpBind = tmpTextBox.GetBindingExpression(TextBox.TextProperty);
				if (tmpBind != null)
				{
					tmpBind.UpdateSource();
				}
			}

			private void AccuVoltageComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
			{
				System.Windows.Controls.ComboBox tmpComboBox = (System.Windows.Controls.ComboBox)sender;
				
				// An empty RemovedItems means no earlier item was deselected, such as the first
				// selection on load, so stored voltage values are not overwritten then.
				if(e.RemovedItems.Count != 0)
				{
					switch (tmpComboBox.SelectedIndex)
					{
						// Index 0 and index 1 each write a fixed set of eleven TOOLCONFIG values;
						// any other index changes nothing.
						case 0:
							{
								tool.getParameter("TOOLCONFIG", "OVER_VOLTAGE1").numberValue = 1700;
								tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE1").numberValue = 1500;
								tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE2").numberValue = 1440;
								tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE2_TIME").numberValue = 100;
								tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE3").numberValue = 1470;
								tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE3_TIME").numberValue = 50;
								tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE4").numberValue = 1050;
								tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE4_TIME").numberValue = 75;
								tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE5").numberValue = 960;
								tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE5_TIME").numberValue = 25;
								tool.getParameter("TOOLCONFIG", "DIFF_VOLTAGE").numberValue = 220;
								break;
							}
						case 1:
							{
								tool.getParameter("TOOLCONFIG", "OVER_VOLTAGE1").numberValue = 2400;
								tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE1").numberValue = 1875;
								tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE2").numberValue = 1800;
								tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE2_TIME").numberValue = 100;
								tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE3").numberValue = 1838;
								tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE3_TIME").numberValue = 50;
								tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE4").numberValue = 1313;
								tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE4_TIME").numberValue = 75;
								tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE5").numberValue = 1200;
								tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE5_TIME").numberValue = 25;
								tool.getParameter("TOOLCONFIG", "DIFF_VOLTAGE").numberValue = 280;
								break;
							}
					}
				}
			}

			private void GraphicMaxFileTextBox_TextChanged(object sender, TextChangedEventArgs e)
			{
				
			}

			private void BarcodeButton_Click(object sender, RoutedEventArgs e)
			{
				DataStruct wlanData = (DataStruct)(tool.dataStructsHash["WLANSETUP"]);
				wlanData.getOrderedParameterFromXML("WRITE_REQUEST");
				
				string telegramString1 = "";
				string telegramString2 = "";
				int i = 0;
				// Parameters at positions 0 to 8 go into the clear part, each followed by a
				// semicolon, with position 4 replaced by the literal WLANX; positions 9 and later
				// go into the part that is encrypted.
				foreach (ToolParameter param in wlanData.TGparameter)
				{
					if (i < 9)
					{
						if (i == 4)
						{
							telegramString1 += "WLANX" + ";";
						}
						else
						{
							telegramString1 += param.telegramValue + ";";
						}
					}
					else
					{
						telegramString2 += param.telegramValue + ";";
					}
					i += 1;
				}
				// if we had some params in the strings, then strip off the trailing separator.
				if(telegramString2.Length != 0)
				{
					telegramString2 = telegramString2.Substring(0, telegramString2.Length - 1);
				}
				// AES in CBC mode with zero padding, so the ciphertext length is rounded up to a
				// multiple of 16 bytes.
				byte[] iv = {0x02, 0xE3, 0x6A, 0x2A, 0x18, 0xE0, 0x67, 0xF2, 0x26, 0xC3, 0xE9, 0xE4, 0x80, 0xB5, 0xBA, 0x26};
				byte[] key = {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};

				var aesAlg = System.Security.Cryptography.Aes.Create();
				aesAlg.BlockSize = 128;
				aesAlg.Key = key;
				aesAlg.IV = iv;
				aesAlg.Mode = System.Security.Cryptography.CipherMode.CBC;
				aesAlg.Padding = System.Security.Cryptography.PaddingMode.Zeros;

				// Encrypt using AES
				System.Security.Cryptography.ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);
				using (System.IO.MemoryStream msEncrypt = new System.IO.MemoryStream())
				{
					using (System.Security.Cryptography.CryptoStream csEncrypt = new System.Security.Cryptography.CryptoStream(msEncrypt, encryptor, System.Security.Cryptography.CryptoStreamMode.Write))
					{
						// Text is encoded with code page 1252 before encryption. Disposing this
						// writer closes the CryptoStream, which flushes the final block into
						// msEncrypt, so ToArray must come after this using block.
						using (System.IO.StreamWriter swEncrypt = new System.IO.StreamWriter(csEncrypt, System.Text.Encoding.GetEncoding(1252)))
						{
							swEncrypt.Write(telegramString2.ToCharArray());
						}
						byte[] encrypted = msEncrypt.ToArray();
						string resultString = "";
						// Each byte becomes two uppercase hex digits, e.g. bytes 0x0A and 0xFF
						// give "0AFF".
						for (int j = 0; j < encrypted.Length; j++)
						{
							resultString += string.Format("{0:X2}", encrypted[j]);
						}
						telegramString2 = resultString;
					}
				}

				// The hex tail has no separators of its own, so one closing semicolon ends the
				// telegram.
				string result = telegramString1 + telegramString2 + ";";
				ComThread.pack(ref result);
				DataMatrix dama = new DataMatrix(result);
				dama.Show();
			}

			private void Button_Click_1(object sender, System.Windows.RoutedEventArgs e)
			{
				DataStruct dataStruct = (DataStruct)(tool.dataStructsHash["DATE"]);
				if ((tool.comThreadActive == THREAD_STATE.RUN)|(tool.comThreadActive == THREAD_STATE.IDLE))
				{
					int counter = 10;
					// Polls on the UI thread up to 10 times at 100 ms, about one second, for the
					// DATE struct to become SYNCRONIZED.
					while((dataStruct.state != STATE.SYNCRONIZED)&(counter != 0))
					{
						System.Threading.Thread.Sleep(100);	
						counter -= 1;
					}
					// If the state turns SYNCRONIZED only after the tenth sleep, counter is
					// already 0 and nothing is written.
					if (counter != 0)
					{
						// Marks the struct CHANGED with the current time before triggering the
						// write.
						dataStruct.timeStamp = DateTime.Now;
						dataStruct.state = STATE.CHANGED;
						toolmanager.App.mainFrame.Shadow_ToolWrite();
					}
				}
			}

			private void MultiplicatorComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
			{
				System.Windows.Controls.ComboBox tmpComboBox = (System.Windows.Controls.ComboBox)sender;
				// Maps the list index to a signed multiplier: index 0 gives -3, index 3 gives 0,
				// index 5 gives 2.
				Parameter.Display.forceMultiplikator = tmpComboBox.SelectedIndex - 3;

				if (App.ccurrentTool != null)
				{
					try
					{
						foreach (System.Collections.DictionaryEntry dsHash in App.ccurrentTool.dataStructsHash)
						{
							foreach (System.Collections.DictionaryEntry hash in ((DataStruct)dsHash.Value).GuiParameterHash)
							{
								ToolParameter tmpTp = (ToolParameter)hash.Value;

								// The exact-type check skips subclasses of ToolNumberParameter;
								// only parameters whose type is "Torque" redraw their text.
								if (tmpTp.GetType() == typeof(ToolNumberParameter))
								{
									ToolNumberParameter numberParam = (ToolNumberParameter)tmpTp;
									if (numberParam.type == "Torque")
									{
										numberParam.updateTextBoxString();
									}
								}
							}
						}

						// Update the decimal point position, so that it is correct
						if(App.ccurrentTool.compareFWVersion(Tool.V2_2_5_27) >= 0)
						{
							((ToolNumberParameter)App.ccurrentTool.getParameter("TOOLCONFIG", "RPM_SPINDLE")).tempdecPointPosition = (short)StepPage.CalcDecPointPosition(App.ccurrentTool);
							((ToolNumberParameter)App.ccurrentTool.getParameter("TOOLCONFIG", "RPM_SPINDLE")).updateTextBoxString();
						}
					}
					catch
					{
						// Any exception stops the refresh loop; parameters not yet reached keep
						// their old text.
						System.Diagnostics.Trace.WriteLine("Die Auflistung wurde geändert (Multiplikator)");
					}
				}
			}

			private void LedPatternRect_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
			{
				System.Windows.Shapes.Rectangle changedRect = (System.Windows.Shapes.Rectangle)sender;
				System.Windows.Data.BindingExpression tmpBinding = changedRect.GetBindingExpression(System.Windows.Shapes.Rectangle.FillProperty);
				ToolBitParameter tmpParam;

				if (tmpBinding != null)
				{
					tmpParam = (ToolBitParameter)tmpBinding.DataItem;

					// Cycles the bound value 0 to 7 and wraps, so 7 becomes 0; any value above 7
					// also resets to 0.
					if (tmpParam.numberValue < 7)
					{
						tmpParam.numberValue += 1;
					}
					else
					{
						tmpParam.numberValue = 0;
					}
				}
			}
		}

	}

}
