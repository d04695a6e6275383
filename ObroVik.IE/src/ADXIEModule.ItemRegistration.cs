/*
 * Registers and unregisters the Internet Explorer extension points that a module type exposes, by
 * writing and deleting registry keys and by generating and deleting helper .ico and .js files next
 * to the module assembly. Each Register helper takes one item plus the module type name and stores
 * that name as a default or ModuleType value. The matching Unregister helper later finds entries
 * by comparing those values with the type's full name, so the two sides must agree on that string.
 * An admin flag picks machine-wide keys or the current user's keys in both directions.
 * UnregisterIEModuleInternal works out that flag from where the CLSID is registered, sets the
 * static rootKeyName and rootKey, runs the four cleanup helpers and then removes the Browser
 * Helper Object key; registry and file steps swallow their own exceptions.
 */
namespace ObroVik.IE
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Resources;
	using System.Reflection;
	using System.Drawing;
	using System.Runtime.InteropServices;
	using System.Collections;
	using System.Globalization;
	using System.Security.Permissions;
	using System.IO;

	using Microsoft.Win32;

	#region ADXIEModule

	/// <summary>
	/// ObroVik for Internet Explorer module class.
	/// </summary>
	public partial class ADXIEModule : System.ComponentModel.Component, IObjectWithSite, ADXIEWebBrowserEvents_Event
	{
		#region Extensibility

		/// <summary>
		/// Registers bar item for the specified type.
		/// </summary>
		private static void RegisterBarItem(ADXIEBarItem item, Type t, string moduleTypeName, bool admin)
		{
			// clsidKey is the classes root under which the CLSID key is created, and rootKey is
			// the hive that holds the Extensions key; only clsidKey is disposed in the finally
			// block.
			OBDELIXRegistry clsidKey = null;
			OBDELIXRegistry rootKey = null;

			// The type's GUID in braced, upper-case form names the CLSID key, the Explorer Bars
			// key and the Extensions key, so all three stay in step.
			string clsidStr = t.GUID.ToString("B").ToUpper();

			try
			{
				if (admin)
				{
					clsidKey = OBDELIXRegistry.ClassesRoot;
					rootKey = OBDELIXRegistry.LocalMachine;
				}
				else
				{
					// Per-user registration writes CLSID data under the current user's
					// Software\Classes instead of the shared classes root.
					clsidKey = OBDELIXRegistry.CurrentUser.OpenKey("Software\\Classes", true);

					rootKey = OBDELIXRegistry.CurrentUser;
				}

				using (OBDELIXRegistry rootKeyMenu = OBDELIXRegistry.CreateSubKey(clsidKey, "CLSID\\"+ clsidStr))
				{
					if (rootKeyMenu.CurrentKey != null)
					{
						using (OBDELIXRegistry rootKeyMenu2 = OBDELIXRegistry.CreateSubKey(rootKeyMenu, "Implemented Categories"))
						{
							if (rootKeyMenu2.CurrentKey != null)
							{
								ADXIEBar bar = null;

								try
								{
									// A bar instance is built only so its Size can be read for
									// BarSize; the finally block below disposes it.
									bar = Activator.CreateInstance(t, new object[] {0}) as ADXIEBar;

									// Without menu text, no category, Explorer Bars or tool-button
									// data is written, and only the Enum cleanup further down
									// still runs.
									if (!string.IsNullOrEmpty(item.MenuText))
									{
										// The CLSID key's default value and its MenuText value
										// both hold the menu text.
										rootKeyMenu.CurrentKey.SetValue(string.Empty, item.MenuText);

										rootKeyMenu.CurrentKey.SetValue("MenuText", item.MenuText);
										rootKeyMenu.CurrentKey.SetValue("HelpText", item.HelpText);

										// The dock position picks which of two category subkeys is
										// created under Implemented Categories; any other position
										// creates neither.
										if (item.DockPosition == ADXIEDockPosition.Vertical)
										{
											rootKeyMenu2.CurrentKey.CreateSubKey("{00021493-0000-0000-C000-000000000046}");
										}
										else if (item.DockPosition == ADXIEDockPosition.Horizontal)
										{
											rootKeyMenu2.CurrentKey.CreateSubKey("{00021494-0000-0000-C000-000000000046}");
										}

										if (admin)
										{
											// Machine-wide registration also writes the Explorer
											// Bars entry under the local machine hive, while the
											// current-user entry below is written in both cases.
											using (OBDELIXRegistry rootKeyMenu3 = OBDELIXRegistry.LocalMachine.CreateKey("Software\\Microsoft\\Internet Explorer\\Explorer Bars\\" + clsidStr))
											{
												if (rootKeyMenu3.CurrentKey != null)
												{
													// The default value holds the module type name,
													// which UnregisterBarItems matches to find this key.
													rootKeyMenu3.CurrentKey.SetValue(string.Empty, moduleTypeName);

													if (item.DockPosition == ADXIEDockPosition.Vertical)
													{
														// BarSize is eight bytes: the width in little-endian
														// order followed by four zero bytes. A width of 300
														// (0x12C) gives 44, 1, 0, 0, 0, 0, 0, 0.
														rootKeyMenu3.CurrentKey.SetValue("BarSize", new byte[] {(byte)bar.Size.Width, (byte)(bar.Size.Width >> 8), (byte)(bar.Size.Width >> 16), (byte)(bar.Size.Width >> 24), 0, 0, 0, 0}); 
													}
													else
													{
														// Bars that are not vertical store the height
														// instead, packed the same way.
														rootKeyMenu3.CurrentKey.SetValue("BarSize", new byte[] {(byte)bar.Size.Height, (byte)(bar.Size.Height >> 8), (byte)(bar.Size.Height >> 16), (byte)(bar.Size.Height >> 24), 0, 0, 0, 0}); 
													}
												}
											}
										}

										using (OBDELIXRegistry rootKeyMenu3 = OBDELIXRegistry.CurrentUser.CreateKey("Software\\Microsoft\\Internet Explorer\\Explorer Bars\\" + clsidStr))
										{
											if (rootKeyMenu3.CurrentKey != null)
											{
												rootKeyMenu3.CurrentKey.SetValue(string.Empty, moduleTypeName);

												if (item.DockPosition == ADXIEDockPosition.Vertical)
												{
													rootKeyMenu3.CurrentKey.SetValue("BarSize", new byte[] {(byte)bar.Size.Width, (byte)(bar.Size.Width >> 8), (byte)(bar.Size.Width >> 16), (byte)(bar.Size.Width >> 24), 0, 0, 0, 0}); 
												}
												else
												{
													rootKeyMenu3.CurrentKey.SetValue("BarSize", new byte[] {(byte)bar.Size.Height, (byte)(bar.Size.Height >> 8), (byte)(bar.Size.Height >> 16), (byte)(bar.Size.Height >> 24), 0, 0, 0, 0}); 
												}
											}
										}

										// The optional toolbar button is written under Extensions,
										// keyed by the same CLSID, and BandCLSID points back at
										// this bar.
										if (item.AddToolButton)
										{
											using (OBDELIXRegistry rootKeyToolBar = OBDELIXRegistry.CreateSubKey(rootKey, "SOFTWARE\\Microsoft\\Internet Explorer\\Extensions\\" + clsidStr))
											{
												if (rootKeyToolBar.CurrentKey != null)
												{
													rootKeyToolBar.CurrentKey.SetValue(string.Empty, moduleTypeName);
													rootKeyToolBar.CurrentKey.SetValue("ButtonText", item.MenuText);
													rootKeyToolBar.CurrentKey.SetValue("CLSID", "{E0DD6CAB-2D10-11D2-8F1A-0000F87ABD16}");
													rootKeyToolBar.CurrentKey.SetValue("BandCLSID", clsidStr);
													rootKeyToolBar.CurrentKey.SetValue("Default Visible", item.ToolButtonDefaultVisible ? "Yes" : "No");

													string tempStr = string.Empty;

													// Icons are extracted into the assembly's folder,
													// which is found from its CodeBase URI.
													Uri uri = new Uri(t.Assembly.CodeBase);
													string path = Path.GetDirectoryName(uri.LocalPath);
                    
													if (!string.IsNullOrEmpty(item.ToolButtonActiveIcon))
													{
														string objectName = string.Empty;

														// The icon name is split at dots: all parts but the
														// last form the resource base name under the type's
														// namespace, and the last part is the object name.
														// For "Resources.Hot" the base is t.Namespace +
														// ".Resources" and the object is "Hot".
														string[] names = item.ToolButtonActiveIcon.Split(".".ToCharArray());

														for (int i = 0; i < names.Length - 1; i++)
														{
															objectName += "." + names[i];
														}

														// A name with no dot gives an empty base name, so no
														// icon is written.
														if (!string.IsNullOrEmpty(objectName))
														{
															ResourceManager rm = new ResourceManager(t.Namespace + objectName, t.Assembly);

															Object o = rm.GetObject(names[names.Length - 1]);

															if (o is Icon)
															{
																FileStream stream = null;

																Icon ic = o as Icon;

																try
																{       
																	// The file name is the module type name, the item's
																	// hash code and (Active).ico, so
																	// UnregisterCommandItems and UnregisterBarItems
																	// catch it with their moduleTypeName.*.ico pattern.
																	tempStr = Path.Combine(path, moduleTypeName + "." + item.GetHashCode().ToString() + "(Active).ico");

																	// An existing file is reused rather than rewritten,
																	// and its path is still stored.
																	if (!File.Exists(tempStr))
																	{
																		stream = new FileStream(tempStr, FileMode.Create);

																		ic.Save(stream);
																	}

																	// The active icon is stored as HotIcon; the inactive
																	// icon below is stored as Icon.
																	rootKeyToolBar.CurrentKey.SetValue("HotIcon", tempStr);
																}
																catch
																{
																}
																finally
																{
																	// The icon taken from the resource manager is
																	// disposed whether or not the save worked.
																	ic.Dispose();

																	if (stream != null)
																	{
																		stream.Flush();
																		stream.Close();
																	}
																}
															}
														}
													}

													// Same extraction as above, for the inactive icon
													// and a file name ending in (Inactive).ico.
													if (!string.IsNullOrEmpty(item.ToolButtonInactiveIcon))
													{
														string objectName = string.Empty;

														string[] names = item.ToolButtonInactiveIcon.Split(".".ToCharArray());

														for (int i = 0; i < names.Length - 1; i++)
														{
															objectName += "." + names[i];
														}

														if (!string.IsNullOrEmpty(objectName))
														{
															ResourceManager rm = new ResourceManager(t.Namespace + objectName, t.Assembly);

															Object o = rm.GetObject(names[names.Length - 1]);

															if (o is Icon)
															{
																FileStream stream = null;

																Icon ic = o as Icon;

																try
																{       
																	tempStr = Path.Combine(path, moduleTypeName + "." + item.GetHashCode().ToString() + "(Inactive).ico");

																	if (!File.Exists(tempStr))
																	{
																		stream = new FileStream(tempStr, FileMode.Create);

																		ic.Save(stream);
																	}

																	rootKeyToolBar.CurrentKey.SetValue("Icon", tempStr);
																}
																catch
																{
																}
																finally
																{
																	ic.Dispose();

																	if (stream != null)
																	{
																		stream.Flush();
																		stream.Close();
																	}
																}
															}
														}
													}
												}
											}
										}
									}

									// This runs for every bar, with or without menu text. It
									// removes the Enum subkey under each of the two category keys
									// in this per-user Component Categories path, and the false
									// argument tolerates a missing Enum key.
									using (OBDELIXRegistry rootKeyToolBar = OBDELIXRegistry.CurrentUser.OpenKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Discardable\\PostSetup\\Component Categories", true))
									{
										if (rootKeyToolBar.CurrentKey != null)
										{
											using (OBDELIXRegistry rootKeyMenu3 = OBDELIXRegistry.OpenSubKey(rootKeyToolBar, "{00021493-0000-0000-C000-000000000046}", true))
											{
												if (rootKeyMenu3.CurrentKey != null)
												{
													rootKeyMenu3.CurrentKey.DeleteSubKey("Enum", false);
												}
											}

											using (OBDELIXRegistry rootKeyMenu3 = OBDELIXRegistry.OpenSubKey(rootKeyToolBar, "{00021494-0000-0000-C000-000000000046}", true))
											{
												if (rootKeyMenu3.CurrentKey != null)
												{
													rootKeyMenu3.CurrentKey.DeleteSubKey("Enum", false);
												}
											}
										}
									}
								}
								finally
								{
									if (bar != null)
										bar.Dispose();
								}
							}
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
				// In the admin case this disposes the ClassesRoot wrapper; rootKey is not disposed
				// here.
				if (clsidKey != null)
					clsidKey.Dispose();
			}
		}

		/// <summary>
		/// Registers tool bar button item for the specified type.
		/// </summary>
		private static void RegisterToolBarItem(ADXIEToolBarItem item, Type t, string moduleTypeName, bool admin)
		{
			try
			{
				OBDELIXRegistry rootKey = null;

				// The braced GUID is used without the upper-casing applied to bars; it is both the
				// CLSID key name and the value name under the Toolbar key.
				string clsid = t.GUID.ToString("B");

				if (admin)
				{
					rootKey = OBDELIXRegistry.ClassesRoot;
				}
				else
				{
					rootKey = OBDELIXRegistry.CurrentUser.OpenKey("Software\\Classes", true);
				}
			
				using (OBDELIXRegistry rootKeyMenu = OBDELIXRegistry.CreateSubKey(rootKey, "CLSID\\" + clsid))
				{
					// Menu text is optional, and the CLSID key is still created when it is empty.
					if (rootKeyMenu.CurrentKey != null && !string.IsNullOrEmpty(item.MenuText))
					{
						rootKeyMenu.CurrentKey.SetValue(string.Empty, item.MenuText);

						rootKeyMenu.CurrentKey.SetValue("MenuText", item.MenuText);
						rootKeyMenu.CurrentKey.SetValue("HelpText", item.HelpText);
					}
				}
				// The classes root wrapper is closed before the Toolbar key is opened.
				rootKey.Dispose();
			
				if (admin)
				{
					using (OBDELIXRegistry rootKeyMenu = OBDELIXRegistry.LocalMachine.CreateKey("SOFTWARE\\Microsoft\\Internet Explorer\\Toolbar"))
					{
						if (rootKeyMenu.CurrentKey != null)
						{
							// The Toolbar key holds one value per toolbar, named by CLSID with the
							// module type name as its data; UnregisterToolBarItems removes values
							// by matching that data.
							rootKeyMenu.CurrentKey.SetValue(clsid, moduleTypeName);
						}
					}
				}
				else
				{
					using (OBDELIXRegistry rootKeyMenu = OBDELIXRegistry.CurrentUser.CreateKey("SOFTWARE\\Microsoft\\Internet Explorer\\Toolbar"))
					{
						if (rootKeyMenu.CurrentKey != null)
						{
							rootKeyMenu.CurrentKey.SetValue(clsid, moduleTypeName);
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Registers context menu item for the specified type.
		/// </summary>
		private static void RegisterContextMenuCommandItem(ADXIEContextMenuCommandItem item, Type moduleType, int index, string moduleTypeName, bool admin)
		{
			try
			{
				// The caption is the MenuExt subkey name, so an empty caption registers nothing
				// and two items with the same caption share one key.
				if (!string.IsNullOrEmpty(item.Caption))
				{
					OBDELIXRegistry rootKey = null;
				
					if (admin)
					{
						rootKey = OBDELIXRegistry.LocalMachine;
					}
					else
					{
						rootKey = OBDELIXRegistry.CurrentUser;
					}
			
					using (OBDELIXRegistry rootKeyMenu = OBDELIXRegistry.CreateSubKey(rootKey, "SOFTWARE\\Microsoft\\Internet Explorer\\MenuExt\\" + item.Caption))
					{
						if (rootKeyMenu.CurrentKey != null)
						{
							// ModuleType ties the entry to its module;
							// UnregisterContextMenuCommandItems matches on this value.
							rootKeyMenu.CurrentKey.SetValue("ModuleType", moduleTypeName);

							if (item.Contexts != 0)
							{
								// Contexts is stored as a single byte, so only the low eight bits
								// of the value are kept; a value of zero writes nothing.
								rootKeyMenu.CurrentKey.SetValue("Contexts", new byte[] {(byte)item.Contexts});
							}

							string tempStr = string.Empty;

							Uri uri = new Uri(moduleType.Assembly.CodeBase);
							string path = Path.GetDirectoryName(uri.LocalPath);

							bool hasCommandUserImplementation = false;

							// A nested IECustomContextMenuCommands type on the module selects a
							// module-specific ProgID in the script; otherwise the script uses one
							// under the module's namespace.
							Type commandDef = moduleType.GetNestedType("IECustomContextMenuCommands");
							if (commandDef != null)
							{
								hasCommandUserImplementation = true;
							}

							try
							{
								// The script file is named with the module type name, the item's
								// hash code and .js, beside the assembly, so the unregister
								// helpers delete it through moduleTypeName.*.js.
								tempStr = Path.Combine(path, moduleTypeName + "." + item.GetHashCode().ToString() + ".js");

								// An existing script is kept unchanged, so a changed index or
								// command type takes effect only after the old file is deleted.
								if (!File.Exists(tempStr))
								{
									using (StreamWriter streamWriter = new StreamWriter(tempStr, false))
									{
										streamWriter.WriteLine("<SCRIPT LANGUAGE=\"JavaScript\" defer>");
										streamWriter.WriteLine("  var parentwin = external.menuArguments;");
										streamWriter.WriteLine("  var menuItemInstance;");

										if (hasCommandUserImplementation)
										{
											// A nested type's full name uses '+', so the ProgID
											// reads like
											// MyNs.MyModule+IECustomContextMenuCommands.
											streamWriter.WriteLine("  menuItemInstance = new ActiveXObject(\"" + moduleTypeName + "+IECustomContextMenuCommands\");");
										}
										else
										{
											streamWriter.WriteLine("  menuItemInstance = new ActiveXObject(\"" + moduleType.Namespace + ".IECustomContextMenuCommands\");");
										}

										// execute the specified menu item
										streamWriter.WriteLine("  menuItemInstance.ExecuteMenuItem(parentwin, " + index.ToString() + ");");
										// The script disposes the command object after its single
										// call.
										streamWriter.WriteLine("  menuItemInstance.Dispose();");
										streamWriter.WriteLine("</SCRIPT>");
									}
								}

								if (File.Exists(tempStr))
								{
									rootKeyMenu.CurrentKey.SetValue(string.Empty, "file://" + tempStr);
								}
							}
							catch
							{
							}
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Unregisters the specified type.
		/// </summary>
		public static void UnregisterIEModuleInternal(Type t)
		{
			bool hklm = false; // HKEY_LOCAL_MACHINE
			ADXIEModule module = null;
			string assemblyLocation = string.Empty;
			// The braced GUID is used without upper-casing; registry key names are matched without
			// regard to case.
			string clsidStr = t.GUID.ToString("B");

			try
			{
				// The module is created only to get its full type name for the cleanup helpers; if
				// creation throws, the outer catch skips every step.
				module = Activator.CreateInstance(t) as ADXIEModule;

				// A CLSID key in the machine's classes marks a machine-wide registration; otherwise
				// the per-user Software\Classes is used. The static rootKeyName and rootKey are
				// set here for later use, such as building the path passed to a string-taking
				// unregister hook.
				using (OBDELIXRegistry rootKey = OBDELIXRegistry.LocalMachine.OpenKey("Software\\Classes\\CLSID\\" + clsidStr, true))
				{
					if (rootKey.CurrentKey != null)
					{
						hklm = true;

						rootKeyName = "HKEY_CLASSES_ROOT\\";
						ADXIEModule.rootKey = OBDELIXRegistry.ClassesRoot;

						// Only the ObjectType value is removed from the CLSID key, and the key
						// itself stays.
						rootKey.CurrentKey.DeleteValue("ObjectType", false);

						using (OBDELIXRegistry rootKeyInproc = OBDELIXRegistry.OpenSubKey(rootKey, "InprocServer32", false))
						{
							if (rootKeyInproc.CurrentKey != null)
							{
								// The assembly folder is taken from the registered CodeBase so
								// that generated .ico and .js files can be deleted. If CodeBase is
								// missing, the location stays empty and no files are deleted.
								assemblyLocation = (string)rootKeyInproc.CurrentKey.GetValue("CodeBase", string.Empty);

								if (assemblyLocation.Length > 0)
								{
									Uri uri = new Uri(assemblyLocation);
									assemblyLocation = Path.GetDirectoryName(uri.LocalPath);
								}
							}
						}
					}
					else
					{
						// With no machine CLSID key the registration is treated as per-user;
						// rootKeyName keeps a trailing backslash so that
						// CallUserDefinedRegistrationMethod can append CLSID to it.
						rootKeyName = "HKEY_CURRENT_USER\\Software\\Classes\\";
						ADXIEModule.rootKey = OBDELIXRegistry.CurrentUser.OpenKey("Software\\Classes", true);

						// The per-user CLSID key may also be absent, in which case
						// assemblyLocation stays empty and no generated files are deleted.
						using (OBDELIXRegistry rootKeyCU = OBDELIXRegistry.CurrentUser.OpenKey("Software\\Classes\\CLSID\\" + clsidStr, true))
						{
							if (rootKeyCU.CurrentKey != null)
							{
								rootKeyCU.CurrentKey.DeleteValue("ObjectType", false);

								using (OBDELIXRegistry rootKeyInprocCU = OBDELIXRegistry.OpenSubKey(rootKeyCU, "InprocServer32", false))
								{
									if (rootKeyInprocCU.CurrentKey != null)
									{
										assemblyLocation = (string)rootKeyInprocCU.CurrentKey.GetValue("CodeBase", string.Empty);

										if (assemblyLocation.Length > 0)
										{
											Uri uri = new Uri(assemblyLocation);
											assemblyLocation = Path.GetDirectoryName(uri.LocalPath);
										}
									}
								}
							}
						}
					}
				}

				// Cleanup runs command items, bars, toolbars and context menus in that order; each
				// helper catches its own errors, so one failure does not stop the next.
				UnregisterCommandItems(module.GetType().FullName, assemblyLocation, hklm);
				UnregisterBarItems(module.GetType().FullName, assemblyLocation, hklm);
				UnregisterToolBarItems(module.GetType().FullName, assemblyLocation, hklm);
				UnregisterContextMenuCommandItems(module.GetType().FullName, assemblyLocation, hklm);

				// The Browser Helper Objects entry is removed from the same hive that held the
				// CLSID.
				if (hklm)
				{
					using (OBDELIXRegistry rootKey = OBDELIXRegistry.LocalMachine.OpenKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Browser Helper Objects", true))
					{
						if (rootKey.CurrentKey != null)
						{
							rootKey.CurrentKey.DeleteSubKey(clsidStr, false);
						}
					}
				}
				else
				{
					using (OBDELIXRegistry rootKey = OBDELIXRegistry.CurrentUser.OpenKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Browser Helper Objects", true))
					{
						if (rootKey.CurrentKey != null)
						{
							rootKey.CurrentKey.DeleteSubKey(clsidStr, false);
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
				// The module instance is disposed even when cleanup failed.
				if (module != null)
					module.Dispose();
			}
		}

		#region Static Internals

		/// <summary>
		/// Unregisters command items for the specified type.
		/// </summary>
		private static void UnregisterCommandItems(string moduleTypeName, string localPath, bool admin)
		{
			OBDELIXRegistry rootKey = null;

			try
			{
				if (admin)
				{
					rootKey = OBDELIXRegistry.LocalMachine;
				}
				else
				{
					rootKey = OBDELIXRegistry.CurrentUser;
				}

				// Extensions subkeys whose default value matches the module type name are
				// collected first and deleted in a second pass, after every subkey opened for
				// reading has been closed.
				using (OBDELIXRegistry rootKeyToolBar = OBDELIXRegistry.OpenSubKey(rootKey, "SOFTWARE\\Microsoft\\Internet Explorer\\Extensions", true))
				{
					if (rootKeyToolBar.CurrentKey != null)
					{
						ArrayList temp = new ArrayList();

						string[] names = rootKeyToolBar.CurrentKey.GetSubKeyNames();

						for (int i = 0; i < names.Length; i++)
						{
							using (OBDELIXRegistry rootKeyTemp = OBDELIXRegistry.OpenSubKey(rootKeyToolBar, names[i], false))
							{
								if (rootKeyTemp.CurrentKey != null)
								{
									string tempStr = (string)rootKeyTemp.CurrentKey.GetValue(string.Empty, string.Empty);

									if (Globals.CompareOBDELIXStrings(tempStr, moduleTypeName))
									{
										temp.Add(names[i]);
									}
								}
							}
						}

						for (int i = 0; i < temp.Count; i++)
						{
							try
							{
								// Each deletion has its own catch, so one key that cannot be
								// deleted does not stop the rest.
								rootKeyToolBar.CurrentKey.DeleteSubKeyTree((string)temp[i]);
							}
							catch
							{
							}
						}
					}
				}

				if (!string.IsNullOrEmpty(localPath))
				{
					// Every generated icon for this module is deleted, whatever item hash its name
					// carries, and generated .js files are deleted below as well.
					string[] files = Directory.GetFiles(localPath, moduleTypeName + ".*.ico");

					for (int i = 0; i < files.Length; i++)
					{
						try
						{
							File.Delete(files[i]);
						}
						catch
						{
						}
					}
				}

				if (!string.IsNullOrEmpty(localPath))
				{
					string[] files = Directory.GetFiles(localPath, moduleTypeName + ".*.js");

					for (int i = 0; i < files.Length; i++)
					{
						try
						{
							File.Delete(files[i]);
						}
						catch
						{
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Unregisters bar items for the specified type.
		/// </summary>
		private static void UnregisterBarItems(string moduleTypeName, string localPath, bool admin)
		{
			OBDELIXRegistry clsidKey = null;
			OBDELIXRegistry rootKey = null;

			if (admin)
			{
				clsidKey = OBDELIXRegistry.ClassesRoot;

				rootKey = OBDELIXRegistry.LocalMachine;
			}
			else
			{
				// The opened key is closed at once, so clsidKey stays null in the per-user case and
				// is not used below.
				OBDELIXRegistry.CurrentUser.OpenKey("Software\\Classes", true).Dispose();

				rootKey = OBDELIXRegistry.CurrentUser;
			}

			try
			{
				// Machine-wide Explorer Bars entries are removed only for admin. The per-user
				// entries below are always scanned, matching RegisterBarItem, which always writes
				// them.
				if (admin)
				{
					using (OBDELIXRegistry rootKeyExplorerBar = OBDELIXRegistry.LocalMachine.OpenKey("Software\\Microsoft\\Internet Explorer\\Explorer Bars", true))
					{
						if (rootKeyExplorerBar.CurrentKey != null)
						{
							ArrayList temp = new ArrayList();

							string[] names = rootKeyExplorerBar.CurrentKey.GetSubKeyNames();

							for (int i = 0; i < names.Length; i++)
							{
								using (OBDELIXRegistry rootKeyTemp = OBDELIXRegistry.OpenSubKey(rootKeyExplorerBar, names[i], false))
								{
									if (rootKeyTemp.CurrentKey != null)
									{
										string tempStr = (string)rootKeyTemp.CurrentKey.GetValue(string.Empty, string.Empty);

										if (Globals.CompareOBDELIXStrings(tempStr, moduleTypeName))
										{
											temp.Add(names[i]);
										}
									}
								}
							}

							for (int i = 0; i < temp.Count; i++)
							{
								try
								{
									rootKeyExplorerBar.CurrentKey.DeleteSubKeyTree((string)temp[i]);
								}
								catch
								{
								}
							}
						}
					}
				}

				using (OBDELIXRegistry rootKeyExplorerBar = OBDELIXRegistry.CurrentUser.OpenKey("Software\\Microsoft\\Internet Explorer\\Explorer Bars", true))
				{
					if (rootKeyExplorerBar.CurrentKey != null)
					{
						ArrayList temp = new ArrayList();

						string[] names = rootKeyExplorerBar.CurrentKey.GetSubKeyNames();

						for (int i = 0; i < names.Length; i++)
						{
							using (OBDELIXRegistry rootKeyTemp = OBDELIXRegistry.OpenSubKey(rootKeyExplorerBar, names[i], false))
							{
								if (rootKeyTemp.CurrentKey != null)
								{
									string tempStr = (string)rootKeyTemp.CurrentKey.GetValue(string.Empty, string.Empty);

									if (Globals.CompareOBDELIXStrings(tempStr, moduleTypeName))
									{
										temp.Add(names[i]);
									}
								}
							}
						}

						for (int i = 0; i < temp.Count; i++)
						{
							try
							{
								rootKeyExplorerBar.CurrentKey.DeleteSubKeyTree((string)temp[i]);
							}
							catch
							{
							}
						}
					}
				}

				// Tool buttons added by RegisterBarItem sit under Extensions in rootKey's hive and
				// are matched the same way.
				using (OBDELIXRegistry rootKeyMenu = OBDELIXRegistry.OpenSubKey(rootKey, "SOFTWARE\\Microsoft\\Internet Explorer\\Extensions", true))
				{
					if (rootKeyMenu.CurrentKey != null)
					{
						ArrayList temp = new ArrayList();

						string[] names = rootKeyMenu.CurrentKey.GetSubKeyNames();

						for (int i = 0; i < names.Length; i++)
						{
							using (OBDELIXRegistry rootKeyTemp = OBDELIXRegistry.OpenSubKey(rootKeyMenu, names[i], false))
							{
								if (rootKeyTemp.CurrentKey != null)
								{
									string tempStr = (string)rootKeyTemp.CurrentKey.GetValue(string.Empty, string.Empty);

									if (Globals.CompareOBDELIXStrings(tempStr, moduleTypeName))
									{
										temp.Add(names[i]);
									}
								}
							}
						}

						for (int i = 0; i < temp.Count; i++)
						{
							try
							{
								rootKeyMenu.CurrentKey.DeleteSubKeyTree((string)temp[i]);
							}
							catch
							{
							}
						}
					}
				}

				if (!string.IsNullOrEmpty(localPath))
				{
					string[] files = Directory.GetFiles(localPath, moduleTypeName + ".*.ico");

					for (int i = 0; i < files.Length; i++)
					{
						try
						{
							File.Delete(files[i]);
						}
						catch
						{
						}
					}
				}

				// The Enum subkeys under the two category keys are cleared again, as during
				// registration.
				using (OBDELIXRegistry rootKeyToolBar = OBDELIXRegistry.CurrentUser.OpenKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Discardable\\PostSetup\\Component Categories", true))
				{
					if (rootKeyToolBar.CurrentKey != null)
					{
						using (OBDELIXRegistry rootKeyMenu = OBDELIXRegistry.OpenSubKey(rootKeyToolBar, "{00021493-0000-0000-C000-000000000046}", true))
						{
							if (rootKeyMenu.CurrentKey != null)
							{
								rootKeyMenu.CurrentKey.DeleteSubKey("Enum", false);
							}
						}

						using (OBDELIXRegistry rootKeyMenu = OBDELIXRegistry.OpenSubKey(rootKeyToolBar, "{00021494-0000-0000-C000-000000000046}", true))
						{
							if (rootKeyMenu.CurrentKey != null)
							{
								rootKeyMenu.CurrentKey.DeleteSubKey("Enum", false);
							}
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Unregisters tool bar button items for the specified type.
		/// </summary>
		private static void UnregisterToolBarItems(string moduleTypeName, string localPath, bool admin)
		{
			try
			{
				if (admin)
				{
					using (OBDELIXRegistry rootKey = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\Microsoft\\Internet Explorer\\Toolbar", true))
					{
						if (rootKey.CurrentKey != null)
						{
							string tempStr;

							// Toolbar entries are values, not subkeys, so values whose data equals
							// the module type name are deleted directly while scanning the array
							// of names.
							string[] names = rootKey.CurrentKey.GetValueNames();
							for (int i = 0; i < names.Length; i++)
							{			
								tempStr = (string)rootKey.CurrentKey.GetValue(names[i], string.Empty);

								if (Globals.CompareOBDELIXStrings(tempStr, moduleTypeName))
								{
									rootKey.CurrentKey.DeleteValue(names[i], false);
								}
							}
						}
					}
				}
				else
				{
					// The same scan runs on the per-user Toolbar key.
					using (OBDELIXRegistry rootKey = OBDELIXRegistry.CurrentUser.OpenKey("SOFTWARE\\Microsoft\\Internet Explorer\\Toolbar", true))
					{
						if (rootKey.CurrentKey != null)
						{
							string tempStr;

							string[] names = rootKey.CurrentKey.GetValueNames();
							for (int i = 0; i < names.Length; i++)
							{			
								tempStr = (string)rootKey.CurrentKey.GetValue(names[i], string.Empty);

								if (Globals.CompareOBDELIXStrings(tempStr, moduleTypeName))
								{
									rootKey.CurrentKey.DeleteValue(names[i], false);
								}
							}
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Unregisters context menu command items for the specified type.
		/// </summary>
		private static void UnregisterContextMenuCommandItems(string moduleTypeName, string localPath, bool admin)
		{
			OBDELIXRegistry rootKey = null;

			try
			{
				if (admin)
				{
					rootKey = OBDELIXRegistry.LocalMachine;
				}
				else
				{
					rootKey = OBDELIXRegistry.CurrentUser;
				}
			
				using (OBDELIXRegistry rootKeyMenu = OBDELIXRegistry.OpenSubKey(rootKey, "SOFTWARE\\Microsoft\\Internet Explorer\\MenuExt", true))
				{
					if (rootKeyMenu.CurrentKey != null)
					{
						ArrayList temp = new ArrayList();

						string tempStr;
						string[] names = rootKeyMenu.CurrentKey.GetSubKeyNames();

						for (int i = 0; i < names.Length; i++)
						{
							using (OBDELIXRegistry rootKeyTemp = OBDELIXRegistry.OpenSubKey(rootKeyMenu, names[i], false))
							{
								if (rootKeyTemp.CurrentKey != null)
								{
									// Entries are matched by their ModuleType value, not by the
									// default value, which holds the script URL.
									tempStr = (string)rootKeyTemp.CurrentKey.GetValue("ModuleType", string.Empty);

									if (Globals.CompareOBDELIXStrings(tempStr, moduleTypeName))
									{
										temp.Add(names[i]);
									}
								}
							}
						}

						for (int i = 0; i < temp.Count; i++)
						{
							try
							{
								rootKeyMenu.CurrentKey.DeleteSubKeyTree((string)temp[i]);
							}
							catch
							{
							}
						}
					}
				}

				if (!string.IsNullOrEmpty(localPath))
				{
					// Generated context menu scripts are removed from the assembly folder.
					string[] files = Directory.GetFiles(localPath, moduleTypeName + ".*.js");

					for (int i = 0; i < files.Length; i++)
					{
						try
						{
							File.Delete(files[i]);
						}
						catch
						{
						}
					}
				}
			}
			catch
			{
			}
		}

		#endregion

		/// <summary>
		/// Finds and invokes the static method marked with ComRegisterFunctionAttribute or
		/// ComUnregisterFunctionAttribute. The search runs from type up through its base types and
		/// stops after the first level that has one, so a derived class's method hides a base
		/// class's. An invalid marked method causes an InvalidOperationException, which is not
		/// caught here.
		/// </summary>
		private void CallUserDefinedRegistrationMethod(Type type, bool bRegister) 
		{ 
			bool methodFound = false; 
			Type attrType = null;
 
			// bRegister chooses the attribute searched for and the wording of every error message.
			if (bRegister) 
			{ 
				attrType = typeof(ComRegisterFunctionAttribute); 
			} 
			else 
			{ 
				attrType = typeof(ComUnregisterFunctionAttribute); 
			} 

			// Loop through the whole inheritance hierarchy. 
			// The user can override registration methods in a base class. 
			for (Type baseType = type; !methodFound && (baseType != null); baseType = baseType.BaseType) 
			{ 
				// Find the user defined Register \ Unregister methods 
				MethodInfo[] methods = baseType.GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static); 
				
				foreach (MethodInfo method in methods) 
				{ 
					// Is this method the ComRegisterFunction Or ComUnregisterFunction ? 
					if (method.GetCustomAttributes(attrType, true).Length > 0) 
					{ 
						// A marked method must be static, return void and take exactly one
						// parameter of type string or Type.
						if (!method.IsStatic) 
						{ 
							if (bRegister) 
							{
								throw new InvalidOperationException("Invalid operation (non static ComRegisterFunction).");
							}
							else
							{
								throw new InvalidOperationException("Invalid operation (non static ComUnregisterFunction).");
							}
						} 

						// Check for method signature 
						ParameterInfo[] pars = method.GetParameters(); 
						if ((method.ReturnType != typeof(void)) || (pars == null) || (pars.Length != 1) || ((pars[0].ParameterType != typeof(String)) && (pars[0].ParameterType != typeof(Type)))) 
						{ 
							if (bRegister) 
							{
								throw new InvalidOperationException("Invalid operation (invalid ComRegisterFunction signature).");
							}
							else
							{
								throw new InvalidOperationException("Invalid operation (invalid ComUnregisterFunction signature).");
							}
						} 
						
						// Only one method is allowed. 
						if (methodFound) 
						{ 
							// methodFound is set only after an invoke, so this throws when a
							// second marked method appears in the same level; the loop condition
							// ends the search before base levels are reached.
							if (bRegister) 
							{
								throw new InvalidOperationException("Invalid operation (multiple ComRegisterFunctions).");
							}
							else
							{
								throw new InvalidOperationException("Invalid operation (multiple ComUnregisterFunctions).");
							}
						} 
						
						object[] arguments = new object[1]; 
						if (pars[0].ParameterType == typeof(String)) 
						{ 
							// The string argument is rootKeyName followed by CLSID\{GUID} in upper
							// case, for example HKEY_CURRENT_USER\Software\Classes\CLSID\{...};
							// rootKeyName is the static field set in UnregisterIEModuleInternal.
							Guid guid = Marshal.GenerateGuidForType(type); 
							arguments[0] = rootKeyName + "CLSID\\{" + guid.ToString().ToUpper(CultureInfo.InvariantCulture) + "}"; 
						} 
						else 
						{ 
							// A Type parameter receives the type passed in, not the base type
							// where the method was found.
							arguments[0] = type; 
						} 
						// The target is null because the method is static.
						method.Invoke(null, arguments); 

						methodFound = true; 
					} 
				} 
			} 
		} 

		#endregion
	}

	#endregion
}
