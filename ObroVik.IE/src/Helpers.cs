/*
 * Four TypeConverters let a designer property grid show and edit add-on settings held as enums:
 * load behavior, toolbar position, command menu placement and a set of document menu contexts.
 * Each ConvertTo turns a value into a display name when the target type is string and passes any
 * other target to the base TypeConverter. Each ConvertFrom splits typed text on ';', trims every
 * token and matches it with Globals.CompareOBDELIXStrings; non-string input goes to the base
 * converter. The first three converters pick a single value, so later tokens override earlier
 * ones, and they offer a fixed list of standard values. The contexts converter instead ORs matched
 * flags together and reads the value it displays from the edited property, not from its argument.
 */
namespace ObroVik.IE
{
    using System;
	  using System.Drawing.Design;
	  using System.ComponentModel;
	  using System.ComponentModel.Design;
	  using System.Globalization;

    #region Load Behavior TypeConvertor
    internal class ADXIELoadBehaviorConvertor : TypeConverter
    {
	    /// <summary>
	    /// Claims every target type, but ConvertTo produces only strings itself, so a request for
	    /// any other type reaches base.ConvertTo.
	    /// </summary>
	    public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
	    {
		    return true;
	    }

	    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
        object value, Type destinationType)
      {
	      if (destinationType == typeof(System.String))
	      {
	        // The cast assumes value is an ADXIELoadBehavior; lbDisconnected and any value outside
	        // the two named cases fall to the default branch and read as Disconnected.
	        ADXIELoadBehavior lb = (ADXIELoadBehavior)value;
	        switch(lb)
	        {
	          case ADXIELoadBehavior.lbLoadAtStartup:
	            return "LoadAtStartup";
	          case ADXIELoadBehavior.lbLoadOnDemand:
	            return "LoadOnDemand";
	          default:
	            return "Disconnected";
	        }
	      }
	      return base.ConvertTo(context, culture, value, destinationType);
	  }

	  /// <summary>
	  /// Accepting every source type means non-string values still reach ConvertFrom, which hands
	  /// them to base.ConvertFrom.
	  /// </summary>
	  public override bool CanConvertFrom(ITypeDescriptorContext context,Type sourceType)
	  {
		  return true;
	  }

	  public override object ConvertFrom(ITypeDescriptorContext context,CultureInfo culture, object value)
	  {
	      if (value is string)
	      {
	        // Starting at lbDisconnected means text with no recognized token, such as
	        // "Disconnected" or an empty string, yields lbDisconnected.
	        ADXIELoadBehavior res = ADXIELoadBehavior.lbDisconnected;
	        string lb = (string)value;
	        string[] behavior = lb.Split(';');
	        // Each recognized token overwrites the result, so the last one wins: "LoadOnDemand;
	        // LoadAtStartup" gives lbLoadAtStartup, while an unrecognized token such as "x" leaves
	        // an earlier match in place.
	        if (behavior.Length > 0)
		        for(int lp=0;lp<behavior.Length;lp++)
			        if (Globals.CompareOBDELIXStrings(behavior[lp].Trim(), "LOADATSTARTUP"))
			        {
                res = ADXIELoadBehavior.lbLoadAtStartup;
			        }
			        else if ((Globals.CompareOBDELIXStrings(behavior[lp].Trim(), "LOADONDEMAND")))
			        {
				        res = ADXIELoadBehavior.lbLoadOnDemand;
			        }
		        return res;
	      }
	      return base.ConvertFrom(context, culture, value);
	  }

	  /// <summary>
	  /// The list holds the enum members themselves; the property grid turns each into its display
	  /// text through ConvertTo.
	  /// </summary>
	  public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
	  {
      return new TypeConverter.StandardValuesCollection(new ADXIELoadBehavior[] { 
                ADXIELoadBehavior.lbLoadAtStartup, ADXIELoadBehavior.lbLoadOnDemand, ADXIELoadBehavior.lbDisconnected});
	  }

	  /// <summary>
	  /// Returning true makes the grid offer GetStandardValues as a drop-down list.
	  /// </summary>
	  public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
	  {
		  return true;
	  }
	}
    #endregion

    #region Command Bar Position TypeConverter
    /// <summary>
    /// Shows ADXIEToolBarPosition as Default, NewRow or BeforeTabs and reads those names back from
    /// ';'-separated text.
    /// </summary>
    internal class ADXIEToolBarPositionConvertor : TypeConverter
    {
	    public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
	    {
		    return true;
	    }

	    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
        object value, Type destinationType)
	    {
	      if (destinationType == typeof(System.String))
	      {
          // Every value except tbpNewRow and BeforeTabs is shown as "Default".
          ADXIEToolBarPosition tbPosition = (ADXIEToolBarPosition)value;
	        switch(tbPosition)
	        {
            case ADXIEToolBarPosition.tbpNewRow:
              return "NewRow";
            case ADXIEToolBarPosition.BeforeTabs:
              return "BeforeTabs";
            default:
              return "Default";
	        }
	      }
	     return base.ConvertTo(context, culture, value, destinationType);
	  }

	  public override bool CanConvertFrom(ITypeDescriptorContext context,Type sourceType)
	  {
		  return true;
	  }

	  public override object ConvertFrom(ITypeDescriptorContext context,CultureInfo culture, object value)
	  {
	      if (value is string)
	      {
	        // A token matching "NEWROW" selects tbpNewRow and "BEFORETABS" BeforeTabs, wherever it
	        // appears in the list; the last such token wins. All other text gives tbpDefault.
	        ADXIEToolBarPosition res = ADXIEToolBarPosition.tbpDefault;
	        string tbPosition = (string)value;
          string[] tbPosArr = tbPosition.Split(';');
          if (tbPosArr.Length > 0)
          {
            for (int lp = 0; lp < tbPosArr.Length; lp++)
            {
              if (Globals.CompareOBDELIXStrings(tbPosArr[lp].Trim(), "NEWROW"))
              {
                res = ADXIEToolBarPosition.tbpNewRow;
              }
              else if (Globals.CompareOBDELIXStrings(tbPosArr[lp].Trim(), "BEFORETABS"))
              {
                res = ADXIEToolBarPosition.BeforeTabs;
              }
            }
          }
          return res;
	      }
	      return base.ConvertFrom(context, culture, value);
	  }

	  public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
	  {
      // Lists exactly the three positions that ConvertFrom can return, with tbpDefault first.
      return new TypeConverter.StandardValuesCollection(new ADXIEToolBarPosition[] { 
                ADXIEToolBarPosition.tbpDefault, ADXIEToolBarPosition.tbpNewRow, ADXIEToolBarPosition.BeforeTabs });
	  }

	  public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
	  {
		  return true;
	  }
	}
    #endregion

    #region Command Menu Types TypeConverter
    /// <summary>
    /// Shows ADXIECommandMenuType as "Don't Show", "Help" or "Tools" and parses those names back,
    /// treating any other text as cmtNone.
    /// </summary>
    internal class ADXIECommandMenuTypeConvertor : TypeConverter
    {
	    public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
	    {
		    return true;
	    }

	    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
        object value, Type destinationType)
	    {
	      if (destinationType == typeof(System.String))
	      {
          // Starts empty, so a value other than the three named members is shown as an empty
          // string rather than a name.
          string res = string.Empty;
          ADXIECommandMenuType cmtType = (ADXIECommandMenuType)value;
          if (cmtType == ADXIECommandMenuType.cmtNone)
          {
            res = "Don't Show";
          }
          else
          {
            if (cmtType == ADXIECommandMenuType.cmtShowInHelpMenu)
            {
              res = "Help";
            }
            else if (cmtType == ADXIECommandMenuType.cmtShowInToolsMenu)
            {
              res = "Tools";
            }
          }
          return res;
        }
	      return base.ConvertTo(context, culture, value, destinationType);
	    }

	    public override bool CanConvertFrom(ITypeDescriptorContext context,Type sourceType)
      {
		    return true;
      }

	    public override object ConvertFrom(ITypeDescriptorContext context,CultureInfo culture, object value)
	    {
	      if (value is string)
	      {
          // The values are not flags, so each token sets the result and the last one wins.
          ADXIECommandMenuType res = (ADXIECommandMenuType)0;
          string cmtType = (string)value;
          string[] cmtArr = cmtType.Split(';');
          if (cmtArr.Length > 0)
          {
            for (int lp = 0; lp < cmtArr.Length; lp++)
            {
              // The match texts are the display names from ConvertTo, so "Don't Show" typed back
              // selects cmtNone, "Help" cmtShowInHelpMenu and "Tools" cmtShowInToolsMenu, as far
              // as CompareOBDELIXStrings equates them.
              if (Globals.CompareOBDELIXStrings(cmtArr[lp].Trim(), "don't show"))
              {
                res = ADXIECommandMenuType.cmtNone;
              }
              else if (Globals.CompareOBDELIXStrings(cmtArr[lp].Trim(), "help"))
              {
                res = ADXIECommandMenuType.cmtShowInHelpMenu;
              }
              else if (Globals.CompareOBDELIXStrings(cmtArr[lp].Trim(), "tools"))
              {
                res = ADXIECommandMenuType.cmtShowInToolsMenu;
              }
              else
              {
                // Unlike the other converters, an unrecognized token resets the result: "help; x"
                // gives cmtNone, not cmtShowInHelpMenu, while "x; help" gives cmtShowInHelpMenu.
                res = ADXIECommandMenuType.cmtNone;
              }
            }
          }
          return res;
	      }
	      return base.ConvertFrom(context, culture, value);
	  }

	  public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
	  {
      return new TypeConverter.StandardValuesCollection(new ADXIECommandMenuType[] { 
                ADXIECommandMenuType.cmtNone, ADXIECommandMenuType.cmtShowInHelpMenu, ADXIECommandMenuType.cmtShowInToolsMenu});
	  }

	  public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
	  {
      // The drop-down is offered only when the grid passes a context that carries an object being
      // edited; context itself is read here, so it must not be null.
      if(context.Instance != null) return true;
      return false;
	  }
	}
    #endregion

    #region DocumentContextMenu Description Type Convertor
    /// <summary>
    /// Edits a combination of ADXIEMenuContexts flags as ';'-separated names;
    /// GetStandardValuesSupported keeps the base answer of false, so the grid offers no drop-down
    /// and the text is typed.
    /// </summary>
    internal class ADXIEContextsConvertor : TypeConverter
    {
	    public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
	    {
		    return true;
	    }

	    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
        object value, Type destinationType)
	    {
	      if (destinationType == typeof(System.String))
	      {
	        // The incoming value is not used. The contexts are read back from the edited property,
	        // so this needs a context with a property descriptor and an instance.
	        ADXIEMenuContexts dmc = (ADXIEMenuContexts)context.PropertyDescriptor.GetValue(context.Instance);
	        // Names are joined in a fixed order, each followed by ';'. For example, mcControls and
	        // mcImages give "Controls;Images;".
	        string res = ((dmc & ADXIEMenuContexts.mcAnchor) != 0 ? "Anchor;" : "") + ((dmc & ADXIEMenuContexts.mcControls) != 0 ? "Controls;" : "") +
                       ((dmc & ADXIEMenuContexts.mcDefault) != 0 ? "Default;" : "") + ((dmc & ADXIEMenuContexts.mcImages) != 0 ? "Images;" : "") +
                       ((dmc & ADXIEMenuContexts.mcTextSelection) != 0 ? "TextSelection;" : "") + ((dmc & ADXIEMenuContexts.mcTables) != 0 ? "Tables;" : "");
          if (res.Length > 0)
          {
            if (res[res.Length - 1] == ';')
            {
              // Drops the trailing separator, so they show as "Controls;Images".
              res = res.Remove(res.Length - 1, 1);
            }
          }
          else
          {
            // mcAll, with none of the six flags set, is shown as "All Contexts".
            res = "All Contexts";
          }
	        return res;
        }
	      return base.ConvertTo(context, culture, value, destinationType);
	  }

	    public override bool CanConvertFrom(ITypeDescriptorContext context,Type sourceType)
      {
		    return true;
      }

	    public override object ConvertFrom(ITypeDescriptorContext context,CultureInfo culture, object value)
	    {
	      if (value is string)
	      {
	        // Starting from mcAll and OR-ing in each recognized name rebuilds what ConvertTo
	        // shows: "Controls;Images" gives mcAll with mcControls and mcImages added, and "All
	        // Contexts" or empty text matches nothing and stays mcAll.
	        ADXIEMenuContexts res = ADXIEMenuContexts.mcAll;
	        string dmc = (string)value;
          string[] dmcArr = dmc.Split(';');
          if (dmcArr.Length > 0)
          {
            for (int lp = 0; lp < dmcArr.Length; lp++)
            {
              // Token order does not matter because OR is order-independent, a repeated name such
              // as "Images;Images" sets the same bit again, and unrecognized tokens are ignored
              // rather than clearing earlier flags.
              if (Globals.CompareOBDELIXStrings(dmcArr[lp].Trim(), "Anchor"))
              {
                res |= ADXIEMenuContexts.mcAnchor;
              }
              else if (Globals.CompareOBDELIXStrings(dmcArr[lp].Trim(), "Controls"))
              {
                res |= ADXIEMenuContexts.mcControls;
              }
              else if (Globals.CompareOBDELIXStrings(dmcArr[lp].Trim(), "Default"))
              {
                res |= ADXIEMenuContexts.mcDefault;
              }
              else if (Globals.CompareOBDELIXStrings(dmcArr[lp].Trim(), "Images"))
              {
                res |= ADXIEMenuContexts.mcImages;
              }
              else if (Globals.CompareOBDELIXStrings(dmcArr[lp].Trim(), "Tables"))
              {
                res |= ADXIEMenuContexts.mcTables;
              }
              else if (Globals.CompareOBDELIXStrings(dmcArr[lp].Trim(), "TextSelection"))
              {
                res |= ADXIEMenuContexts.mcTextSelection;
              }
            }
          }
          return res;
	      }
	      return base.ConvertFrom(context, culture, value);
	  }
	}
    #endregion
}
