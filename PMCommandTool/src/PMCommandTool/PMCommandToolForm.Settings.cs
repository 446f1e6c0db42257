/*
 * Maps each Option value to one of the form's string settings, reading through GetOption and
 * writing through SetOption. GetOption returns the backing field directly. SetOption routes
 * through write-only private properties whose setters turn null into an empty string and skip
 * unchanged values. When operationMode is not OperationMode.DialogBox, those setters also pass the
 * new value to MainController.WritePrivateProfileString under the MainController.AssemblyProduct
 * section. A change is only stored in the profile when it goes through SetOption or a property,
 * not when a field is assigned directly.
 */
using System;
using System.Timers;
using System.Windows.Forms;

namespace PMCommandTool
{
    public partial class PMCommandToolForm : Form
    {
        /// <summary>
        /// Reads the backing field for o straight from the form's state, with no null check and no
        /// profile lookup. The result is whatever the last setter or direct field assignment left
        /// there. A field that has only ever been set through the setters below holds a string and
        /// never null, because those setters turn null into "".
        /// </summary>
        private string GetOption(Option o)
        {
            // Each case returns at once, so the order of cases has no effect. The cases here are
            // in a different order from the ones in SetOption.
            switch (o)
            {
                // Any Option without a case falls here and yields an empty string rather than an
                // exception. Callers cannot tell an unhandled option from a setting that holds "".
                default:
                    return "";
                case Option.PrintQualityMode:
                    return printQualityMode;
                case Option.DotFamily:
                    return dotFamily;
                case Option.DotSize:
                    return dotSize;
                case Option.DotSizeWV:
                    return dotSizeWV;   
                case Option.FileName:
                    return fileName;
                case Option.LayerPrintingMethod:
                    return layerPrintingMethod;
                case Option.LayerPrintingSpeed:
                    return layerPrintingSpeed;
                case Option.MediaCuttingMethod:
                    return mediaCuttingMethod;
                case Option.MediaFeedAdj:
                    return mediaFeedAdj;
                case Option.MediaThickness:
                    return mediaThickness;
                case Option.MediaVacuum:
                    return mediaVacuum;
                case Option.MultiplePassLayerPrinting:
                    return multiplePassLayerPrinting;
                case Option.NozzleRowSelection:
                    return nozzleRowSelection;
                case Option.PrintCount:
                    return printCount;
                case Option.PrintCountForMetallicLayer:
                    return printCountForMetallicLayer;
                case Option.PrintCountForVarnishLayer:
                    return printCountForVarnishLayer;
                case Option.PrintCountForWhiteLayer:
                    return printCountForWhiteLayer;
                case Option.PrintCountInterval:
                    return printCountInterval;
                case Option.PrintDirection:
                    return printDirection;
                case Option.PrintheadHeight:
                    return printheadHeight;
                case Option.PrintheadSelection:
                    return printheadSelection;
                case Option.PrintingAreaIndication:
                    return printingAreaIndication;
                case Option.TableHeightChange:
                    return tableHeightChange;
                case Option.StartFeed:
                    return startFeed;
                case Option.TotalNumberOfJobs:
                    return totalNumberOfJobs;
                case Option.UserDefinition:
                    return userDefinition;
                case Option.UserName:
                    return userName;
                case Option.CarriageSpeed:
                    return carriageSpeed;
                case Option.AirHeaterTemp:
                    return airHeaterTemp;
                case Option.DryingTime:
                    return dryingTime;
                case Option.CurrentJobNumber:
                    return currentJobNumber;
                case Option.DryerTemp:
                    return dryerTemp;
                case Option.Effect:
                    return effect;
                case Option.ShuttleWidth:
                    return shuttleWidth;
                case Option.SideMargin:
                    return sideMargin;
                case Option.NPasses:
                    return nPasses;
                case Option.NUVScans:
                    return nUVScans;
                case Option.PlatenHeaterTemp:
                    return platenHeaterTemp;
                case Option.PreheaterTemp:
                    return preheaterTemp;
                case Option.UVControl:
                    return uvControl;
                // Option.UVControlMin is read from uvControlL1CW. SetOption writes that same field
                // for UVControlMin through the UVControlL1CW setter, so reading and writing
                // UVControlMin stay paired on one field.
                case Option.UVControlMin:
                    return uvControlL1CW;
                case Option.UVControlR1CW:
                    return uvControlR1CW;
                case Option.UVControlL2CW:
                    return uvControlL2CW;
                case Option.UVControlR2CW:
                    return uvControlR2CW;
                case Option.UVControlL3CW:
                    return uvControlL3CW;
                case Option.UVControlR3CW:
                    return uvControlR3CW;
                case Option.UVControlL4CW:
                    return uvControlL4CW;
                case Option.UVControlR4CW:
                    return uvControlR4CW;
                case Option.UVControlL5CW:
                    return uvControlL5CW;
                case Option.UVControlR5CW:
                    return uvControlR5CW;
                case Option.UVControlL6CW:
                    return uvControlL6CW;
                case Option.UVControlR6CW:
                    return uvControlR6CW;
                case Option.UVControlL1CCW:
                    return uvControlL1CCW;
                case Option.UVControlR1CCW:
                    return uvControlR1CCW;
                case Option.UVControlL2CCW:
                    return uvControlL2CCW;
                case Option.UVControlR2CCW:
                    return uvControlR2CCW;
                case Option.UVControlL3CCW:
                    return uvControlL3CCW;
                case Option.UVControlR3CCW:
                    return uvControlR3CCW;
                case Option.UVControlL4CCW:
                    return uvControlL4CCW;
                case Option.UVControlR4CCW:
                    return uvControlR4CCW;
                case Option.UVControlL5CCW:
                    return uvControlL5CCW;
                case Option.UVControlR5CCW:
                    return uvControlR5CCW;
                case Option.UVControlL6CCW:
                    return uvControlL6CCW;
                case Option.UVControlR6CCW:
                    return uvControlR6CCW;
                // UVRadiationMethod is the last case. Like the other cases, it returns its field
                // as it stands, whether or not the value has reached the profile.
                case Option.UVRadiationMethod:
                    return uvRadiationMethod;
            }
        }

        /// <summary>
        /// Routes s to the matching property setter instead of the field, so the setter's null
        /// handling, change check and profile write all apply. For example,
        /// SetOption(Option.PrintCount, "2") stores "2" and writes it under key "PrintCount" unless
        /// operationMode is OperationMode.DialogBox. GetOption(Option.PrintCount) then returns "2",
        /// and a second identical call changes nothing.
        /// </summary>
        private void SetOption(Option o, string s)
        {
            // An option must have a case in both this switch and the one in GetOption. Otherwise
            // its value reads back as "" or is dropped when written.
            switch (o)
            {
                // Options without a case are ignored silently: s is discarded, the form's state is
                // unchanged and nothing reaches the profile.
                default:
                    break;
                case Option.PrintQualityMode:
                    PrintQualityMode = s;
                    break;
                case Option.AirHeaterTemp:
                    AirHeaterTemp = s;
                    break;
                case Option.CarriageSpeed:
                    CarriageSpeed = s;
                    break;
                case Option.CurrentJobNumber:
                    CurrentJobNumber = s;
                    break;
                case Option.DotFamily:
                    DotFamily = s;
                    break;
                case Option.DotSize:
                    DotSize = s;
                    break;
                case Option.DotSizeWV:
                    DotSizeWV = s;
                    break;
                case Option.DryerTemp:
                    DryerTemp = s;
                    break;
                case Option.DryingTime:
                    DryingTime = s;
                    break;
                case Option.Effect:
                    Effect = s;
                    break;
                case Option.FileName:
                    FileName = s;
                    break;
                case Option.LayerPrintingMethod:
                    LayerPrintingMethod = s;
                    break;
                case Option.LayerPrintingSpeed:
                    LayerPrintingSpeed = s;
                    break;
                case Option.MediaCuttingMethod:
                    MediaCuttingMethod = s;
                    break;
                case Option.MediaFeedAdj:
                    MediaFeedAdj = s;
                    break;
                case Option.MediaThickness:
                    MediaThickness = s;
                    break;
                case Option.MediaVacuum:
                    MediaVacuum = s;
                    break;
                case Option.MultiplePassLayerPrinting:
                    MultiplePassLayerPrinting = s;
                    break;
                case Option.NozzleRowSelection:
                    NozzleRowSelection = s;
                    break;
                case Option.NPasses:
                    NPasses = s;
                    break;
                case Option.PlatenHeaterTemp:
                    PlatenHeaterTemp = s;
                    break;
                case Option.PreheaterTemp:
                    PreheaterTemp = s;
                    break;
                case Option.PrintCount:
                    PrintCount = s;
                    break;
                case Option.PrintCountForMetallicLayer:
                    PrintCountForMetallicLayer = s;
                    break;
                case Option.PrintCountForVarnishLayer:
                    PrintCountForVarnishLayer = s;
                    break;
                case Option.PrintCountForWhiteLayer:
                    PrintCountForWhiteLayer = s;
                    break;
                case Option.PrintCountInterval:
                    PrintCountInterval = s;
                    break;
                case Option.PrintDirection:
                    PrintDirection = s;
                    break;
                case Option.PrintheadHeight:
                    PrintheadHeight = s;
                    break;
                case Option.PrintheadSelection:
                    PrintheadSelection = s;
                    break;
                case Option.PrintingAreaIndication:
                    PrintingAreaIndication = s;
                    break;
                case Option.TableHeightChange:
                    TableHeightChange = s;
                    break;
                case Option.ShuttleWidth:
                    ShuttleWidth = s;
                    break;
                case Option.StartFeed:
                    StartFeed = s;
                    break;
                case Option.SideMargin:
                    SideMargin = s;
                    break;
                case Option.TotalNumberOfJobs:
                    TotalNumberOfJobs = s;
                    break;
                case Option.UserDefinition:
                    UserDefinition = s;
                    break;
                case Option.UserName:
                    UserName = s;
                    break;
                case Option.UVControl:
                    UVControl = s;
                    break;
                // UVControlMin writes through the UVControlL1CW setter. It therefore updates
                // uvControlL1CW and the profile key that setter uses, not a key named after
                // UVControlMin.
                case Option.UVControlMin:
                    UVControlL1CW = s;
                    break;
                case Option.UVControlR1CW:
                    UVControlR1CW = s;
                    break;
                case Option.UVControlL2CW:
                    UVControlL2CW = s;
                    break;
                case Option.UVControlR2CW:
                    UVControlR2CW = s;
                    break;
                case Option.UVControlL3CW:
                    UVControlL3CW = s;
                    break;
                case Option.UVControlR3CW:
                    UVControlR3CW = s;
                    break;
                case Option.UVControlL4CW:
                    UVControlL4CW = s;
                    break;
                case Option.UVControlR4CW:
                    UVControlR4CW = s;
                    break;
                case Option.UVControlL5CW:
                    UVControlL5CW = s;
                    break;
                case Option.UVControlR5CW:
                    UVControlR5CW = s;
                    break;
                case Option.UVControlL6CW:
                    UVControlL6CW = s;
                    break;
                case Option.UVControlR6CW:
                    UVControlR6CW = s;
                    break;
                case Option.UVControlL1CCW:
                    UVControlL1CCW = s;
                    break;
                case Option.UVControlR1CCW:
                    UVControlR1CCW = s;
                    break;
                case Option.UVControlL2CCW:
                    UVControlL2CCW = s;
                    break;
                case Option.UVControlR2CCW:
                    UVControlR2CCW = s;
                    break;
                case Option.UVControlL3CCW:
                    UVControlL3CCW = s;
                    break;
                case Option.UVControlR3CCW:
                    UVControlR3CCW = s;
                    break;
                case Option.UVControlL4CCW:
                    UVControlL4CCW = s;
                    break;
                case Option.UVControlR4CCW:
                    UVControlR4CCW = s;
                    break;
                case Option.UVControlL5CCW:
                    UVControlL5CCW = s;
                    break;
                case Option.UVControlR5CCW:
                    UVControlR5CCW = s;
                    break;
                case Option.UVControlL6CCW:
                    UVControlL6CCW = s;
                    break;
                case Option.UVControlR6CCW:
                    UVControlR6CCW = s;
                    break;
                // NUVScans sits after the UV control cases here but earlier in GetOption. Each
                // case breaks on its own, so the position has no effect on behaviour.
                case Option.NUVScans:
                    NUVScans = s;
                    break;
                case Option.UVRadiationMethod:
                    UVRadiationMethod = s;
                    break;
            }
        }

        /// <summary>
        /// PrinterModelFullName is an auto-property with no case in GetOption or SetOption. Its
        /// accessors write nothing to the profile, so it is reachable only by its name.
        /// </summary>
        private string PrinterModelFullName { get; set; }

        /// <summary>
        /// This property is write-only; with no getter, reads go through GetOption and the
        /// printQualityMode field. The setter has three outcomes: null clears the field without
        /// writing, a value equal to the current one does nothing, and a new value is stored and
        /// then written unless in dialog-box mode.
        /// </summary>
        private string PrintQualityMode
        {
            set
            {
                // A null value clears the field to "" but does not call WritePrivateProfileString.
                // The profile entry keeps its previous value, so memory and profile can disagree
                // until the next non-null change.
                if (value == null)
                    printQualityMode = "";
                else
                {
                    // Static string.Equals compares ordinally and case-sensitively, so "Fine"
                    // replacing "fine" counts as a change and is written. Reassigning an identical
                    // value skips the profile write entirely. If the field is still null, any
                    // non-null value counts as different.
                    if (!string.Equals(printQualityMode, value))
                    {
                        printQualityMode = value == null ? "" : value;
                        // In OperationMode.DialogBox the new value stays only in the field. In any
                        // other mode it is written under key "PrintQualityMode" in the
                        // MainController.AssemblyProduct section.
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "PrintQualityMode",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same null, change and dialog-box rules as PrintQualityMode, with its own
        /// field. A new value is written under key "UserDefinition".
        /// </summary>
        private string UserDefinition
        {
            set
            {
                if (value == null)
                    userDefinition = "";
                else
                {
                    if (!string.Equals(userDefinition, value))
                    {
                        userDefinition = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UserDefinition",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Changing DotFamily from "A" to "B" outside dialog-box mode stores "B" and writes it
        /// under key "DotFamily". Setting "B" again then finds the values equal and writes nothing.
        /// </summary>
        private string DotFamily
        {
            set
            {
                if (value == null)
                    dotFamily = "";
                else
                {
                    if (!string.Equals(dotFamily, value))
                    {
                        dotFamily = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct,
                                "DotFamily", value);
                    }
                }
            }
        }

        /// <summary>
        /// The change check compares only against dotSize. Setting DotSize therefore never rewrites
        /// the DotFamily or DotSizeWV entries; a new value goes to key "DotSize".
        /// </summary>
        private string DotSize
        {
            set
            {
                if (value == null)
                    dotSize = "";
                else
                {
                    if (!string.Equals(dotSize, value))
                    {
                        dotSize = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct,
                                "DotSize", value);
                    }
                }
            }
        }

        /// <summary>
        /// Kept apart from DotSize, with its own field and key "DotSizeWV". Changing one of the two
        /// leaves the other's field and profile entry untouched.
        /// </summary>
        private string DotSizeWV
        {
            set
            {
                if (value == null)
                    dotSizeWV = "";
                else
                {
                    if (!string.Equals(dotSizeWV, value))
                    {
                        dotSizeWV = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct,
                                "DotSizeWV", value);
                    }
                }
            }
        }
        

        /// <summary>
        /// The value stays a string, and no numeric range is enforced here. "0", "-1" or "abc" are
        /// all stored and written under key "NPasses" as given, as long as they differ from the
        /// current value.
        /// </summary>
        private string NPasses
        {
            set
            {
                if (value == null)
                    nPasses = "";
                else
                {
                    if (!string.Equals(nPasses, value))
                    {
                        nPasses = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "NPasses", value);
                    }
                }
            }
        }

        /// <summary>
        /// An empty string is not handled like null. If carriageSpeed holds "3", setting "" counts
        /// as a change, so "" is stored and written under key "CarriageSpeed". Setting null would
        /// clear the field without any write.
        /// </summary>
        private string CarriageSpeed
        {
            set
            {
                if (value == null)
                    carriageSpeed = "";
                else
                {
                    if (!string.Equals(carriageSpeed, value))
                    {
                        carriageSpeed = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "CarriageSpeed",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// The change check runs before the mode check. A value set in dialog-box mode is stored
        /// without a write, and setting that same value again after leaving the mode still writes
        /// nothing, because it now equals the field. The key is "PrintDirection".
        /// </summary>
        private string PrintDirection
        {
            set
            {
                if (value == null)
                    printDirection = "";
                else
                {
                    if (!string.Equals(printDirection, value))
                    {
                        printDirection = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "PrintDirection",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Whitespace is not trimmed, so " x" and "x" count as different values and each switch
        /// between them is written under key "Effect".
        /// </summary>
        private string Effect
        {
            set
            {
                if (value == null)
                    effect = "";
                else
                {
                    if (!string.Equals(effect, value))
                    {
                        effect = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "Effect", value);
                    }
                }
            }
        }

        /// <summary>
        /// Follows the shared pattern with field shuttleWidth and key "ShuttleWidth". A null here
        /// leaves any earlier profile entry in place while the field reads back as "".
        /// </summary>
        private string ShuttleWidth
        {
            set
            {
                if (value == null)
                    shuttleWidth = "";
                else
                {
                    if (!string.Equals(shuttleWidth, value))
                    {
                        shuttleWidth = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "ShuttleWidth",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "SideMargin". The string is passed on unchanged, so any unit or format
        /// in it is whatever the caller supplied.
        /// </summary>
        private string SideMargin
        {
            set
            {
                if (value == null)
                    sideMargin = "";
                else
                {
                    if (!string.Equals(sideMargin, value))
                    {
                        sideMargin = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "SideMargin",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// A new value goes to key "StartFeed". In dialog-box mode only the startFeed field
        /// changes, and GetOption(Option.StartFeed) returns the new value even though nothing was
        /// written.
        /// </summary>
        private string StartFeed
        {
            set
            {
                if (value == null)
                    startFeed = "";
                else
                {
                    if (!string.Equals(startFeed, value))
                    {
                        startFeed = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "StartFeed", value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "MediaFeedAdj". Values are compared as text, so "1.0" and "1" count as
        /// different and both would be written in turn.
        /// </summary>
        private string MediaFeedAdj
        {
            set
            {
                if (value == null)
                    mediaFeedAdj = "";
                else
                {
                    if (!string.Equals(mediaFeedAdj, value))
                    {
                        mediaFeedAdj = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "MediaFeedAdj",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "MediaThickness". No parsing takes place, so a value that is not a
        /// number is stored just like a numeric one.
        /// </summary>
        private string MediaThickness
        {
            set
            {
                if (value == null)
                    mediaThickness = "";
                else
                {
                    if (!string.Equals(mediaThickness, value))
                    {
                        mediaThickness = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "MediaThickness",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "MediaVacuum". Setting null then a new value writes only the new value,
        /// since the null step writes nothing.
        /// </summary>
        private string MediaVacuum
        {
            set
            {
                if (value == null)
                    mediaVacuum = "";
                else
                {
                    if (!string.Equals(mediaVacuum, value))
                    {
                        mediaVacuum = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "MediaVacuum",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "MediaCuttingMethod". The comparison is case-sensitive, so only an
        /// exact repeat of the current text is skipped.
        /// </summary>
        private string MediaCuttingMethod
        {
            set
            {
                if (value == null)
                    mediaCuttingMethod = "";
                else
                {
                    if (!string.Equals(mediaCuttingMethod, value))
                    {
                        mediaCuttingMethod = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct,
                                "MediaCuttingMethod", value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "DryingTime". The value is stored as given text, with no time
        /// conversion or range check.
        /// </summary>
        private string DryingTime
        {
            set
            {
                if (value == null)
                    dryingTime = "";
                else
                {
                    if (!string.Equals(dryingTime, value))
                    {
                        dryingTime = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "DryingTime",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "PreheaterTemp". Like the other temperature settings below, the value
        /// stays a string, with no conversion or limits.
        /// </summary>
        private string PreheaterTemp
        {
            set
            {
                if (value == null)
                    preheaterTemp = "";
                else
                {
                    if (!string.Equals(preheaterTemp, value))
                    {
                        preheaterTemp = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct,
                                "PreheaterTemp", value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "PlatenHeaterTemp". Its field is separate from those of the other
        /// heaters, so setting it never affects their stored values.
        /// </summary>
        private string PlatenHeaterTemp
        {
            set
            {
                if (value == null)
                    platenHeaterTemp = "";
                else
                {
                    if (!string.Equals(platenHeaterTemp, value))
                    {
                        platenHeaterTemp = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct,
                                "PlatenHeaterTemp", value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "DryerTemp". Setting "40" twice results in one write, for the first
        /// call only.
        /// </summary>
        private string DryerTemp
        {
            set
            {
                if (value == null)
                    dryerTemp = "";
                else
                {
                    if (!string.Equals(dryerTemp, value))
                    {
                        dryerTemp = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "DryerTemp",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "AirHeaterTemp". In dialog-box mode the field alone changes, and the
        /// profile keeps the earlier temperature.
        /// </summary>
        private string AirHeaterTemp
        {
            set
            {
                if (value == null)
                    airHeaterTemp = "";
                else
                {
                    if (!string.Equals(airHeaterTemp, value))
                    {
                        airHeaterTemp = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "AirHeaterTemp",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "LayerPrintingMethod". It is stored separately from LayerPrintingSpeed,
        /// and each checks only its own field for changes.
        /// </summary>
        private string LayerPrintingMethod
        {
            set
            {
                if (value == null)
                    layerPrintingMethod = "";
                else
                {
                    if (!string.Equals(layerPrintingMethod, value))
                    {
                        layerPrintingMethod = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct,
                                "LayerPrintingMethod", value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "LayerPrintingSpeed". A null value resets the field to "" and writes
        /// nothing.
        /// </summary>
        private string LayerPrintingSpeed
        {
            set
            {
                if (value == null)
                    layerPrintingSpeed = "";
                else
                {
                    if (!string.Equals(layerPrintingSpeed, value))
                    {
                        layerPrintingSpeed = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct,
                                "LayerPrintingSpeed", value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "PrintCount". The count stays text, so "02" and "2" count as different
        /// and both would be written.
        /// </summary>
        private string PrintCount
        {
            set
            {
                if (value == null)
                    printCount = "";
                else
                {
                    if (!string.Equals(printCount, value))
                    {
                        printCount = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "PrintCount",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "PrintCountForWhiteLayer". This count is kept apart from PrintCount and
        /// the other per-layer counts, so setting one never changes another.
        /// </summary>
        private string PrintCountForWhiteLayer
        {
            set
            {
                if (value == null)
                    printCountForWhiteLayer = "";
                else
                {
                    if (!string.Equals(printCountForWhiteLayer, value))
                    {
                        printCountForWhiteLayer = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct,
                                "PrintCountForWhiteLayer", value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "PrintCountForVarnishLayer", using the same null, change and dialog-box
        /// rules as the other per-layer counts.
        /// </summary>
        private string PrintCountForVarnishLayer
        {
            set
            {
                if (value == null)
                    printCountForVarnishLayer = "";
                else
                {
                    if (!string.Equals(printCountForVarnishLayer, value))
                    {
                        printCountForVarnishLayer = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct,
                                "PrintCountForVarnishLayer", value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "PrintCountForMetallicLayer". An unchanged value is skipped before
        /// operationMode is even checked.
        /// </summary>
        private string PrintCountForMetallicLayer
        {
            set
            {
                if (value == null)
                    printCountForMetallicLayer = "";
                else
                {
                    if (!string.Equals(printCountForMetallicLayer, value))
                    {
                        printCountForMetallicLayer = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct,
                                "PrintCountForMetallicLayer", value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "PrintCountInterval". Any text, including "", is accepted as long as it
        /// differs from the current value.
        /// </summary>
        private string PrintCountInterval
        {
            set
            {
                if (value == null)
                    printCountInterval = "";
                else
                {
                    if (!string.Equals(printCountInterval, value))
                    {
                        printCountInterval = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct,
                                "PrintCountInterval", value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "UVRadiationMethod". GetOption's last case reads this same field back.
        /// </summary>
        private string UVRadiationMethod
        {
            set
            {
                if (value == null)
                    uvRadiationMethod = "";
                else
                {
                    if (!string.Equals(uvRadiationMethod, value))
                    {
                        uvRadiationMethod = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct,
                                "UVRadiationMethod", value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "UVControl". This setting is separate from the numbered UV control
        /// settings below, and changing it does not touch them.
        /// </summary>
        private string UVControl
        {
            set
            {
                if (value == null)
                    uvControl = "";
                else
                {
                    if (!string.Equals(uvControl, value))
                    {
                        uvControl = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControl",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// The profile key here is "UVControlL1OW", not the property name. Any code reading this
        /// entry from the profile must use that key. Both Option.UVControlMin in SetOption and
        /// direct assignment reach this setter.
        /// </summary>
        private string UVControlL1CW
        {
            set
            {
                if (value == null)
                    uvControlL1CW = "";
                else
                {
                    if (!string.Equals(uvControlL1CW, value))
                    {
                        uvControlL1CW = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlL1OW",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "UVControlR1OW". The CW properties in this group follow the same
        /// pattern: a property name ending in CW maps to a key ending in OW.
        /// </summary>
        private string UVControlR1CW
        {
            set
            {
                if (value == null)
                    uvControlR1CW = "";
                else
                {
                    if (!string.Equals(uvControlR1CW, value))
                    {
                        uvControlR1CW = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlR1OW",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "UVControlL2OW". Its field is compared only with itself, so repeating
        /// the value skips the write.
        /// </summary>
        private string UVControlL2CW
        {
            set
            {
                if (value == null)
                    uvControlL2CW = "";
                else
                {
                    if (!string.Equals(uvControlL2CW, value))
                    {
                        uvControlL2CW = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlL2OW",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "UVControlR2OW". A null value clears uvControlR2CW and leaves that
        /// key's earlier value in the profile.
        /// </summary>
        private string UVControlR2CW
        {
            set
            {
                if (value == null)
                    uvControlR2CW = "";
                else
                {
                    if (!string.Equals(uvControlR2CW, value))
                    {
                        uvControlR2CW = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlR2OW",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "UVControlL3OW", using the same change and dialog-box rules as the
        /// other UV control setters.
        /// </summary>
        private string UVControlL3CW
        {
            set
            {
                if (value == null)
                    uvControlL3CW = "";
                else
                {
                    if (!string.Equals(uvControlL3CW, value))
                    {
                        uvControlL3CW = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlL3OW",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "UVControlR3OW". The string is stored and written as given, with no
        /// range check.
        /// </summary>
        private string UVControlR3CW
        {
            set
            {
                if (value == null)
                    uvControlR3CW = "";
                else
                {
                    if (!string.Equals(uvControlR3CW, value))
                    {
                        uvControlR3CW = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlR3OW",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "UVControlL4OW". In dialog-box mode only uvControlL4CW changes.
        /// </summary>
        private string UVControlL4CW
        {
            set
            {
                if (value == null)
                    uvControlL4CW = "";
                else
                {
                    if (!string.Equals(uvControlL4CW, value))
                    {
                        uvControlL4CW = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlL4OW",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "UVControlR4OW". Setting "" over a non-empty value counts as a change
        /// and is written.
        /// </summary>
        private string UVControlR4CW
        {
            set
            {
                if (value == null)
                    uvControlR4CW = "";
                else
                {
                    if (!string.Equals(uvControlR4CW, value))
                    {
                        uvControlR4CW = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlR4OW",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "UVControlL5OW". The comparison is ordinal, so case differences count
        /// as changes.
        /// </summary>
        private string UVControlL5CW
        {
            set
            {
                if (value == null)
                    uvControlL5CW = "";
                else
                {
                    if (!string.Equals(uvControlL5CW, value))
                    {
                        uvControlL5CW = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlL5OW",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "UVControlR5OW". A repeat of the current value returns without any
        /// profile call.
        /// </summary>
        private string UVControlR5CW
        {
            set
            {
                if (value == null)
                    uvControlR5CW = "";
                else
                {
                    if (!string.Equals(uvControlR5CW, value))
                    {
                        uvControlR5CW = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlR5OW",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "UVControlL6OW". The L and R settings at each number have separate
        /// fields and keys.
        /// </summary>
        private string UVControlL6CW
        {
            set
            {
                if (value == null)
                    uvControlL6CW = "";
                else
                {
                    if (!string.Equals(uvControlL6CW, value))
                    {
                        uvControlL6CW = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlL6OW",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "UVControlR6OW". This is the last of the CW properties in this group;
        /// the CCW ones follow.
        /// </summary>
        private string UVControlR6CW
        {
            set
            {
                if (value == null)
                    uvControlR6CW = "";
                else
                {
                    if (!string.Equals(uvControlR6CW, value))
                    {
                        uvControlR6CW = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlR6OW",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// The profile key here is "UVControlL1HW". In this group, a property name ending in CCW
        /// maps to a key ending in HW, so readers of the profile must use that key and not the
        /// property name.
        /// </summary>
        private string UVControlL1CCW
        {
            set
            {
                if (value == null)
                    uvControlL1CCW = "";
                else
                {
                    if (!string.Equals(uvControlL1CCW, value))
                    {
                        uvControlL1CCW = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlL1HW",
                                value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under key "UVControlR1HW", using the same null, change and dialog-box rules as
        /// the UVControlL1CCW setter above.
        /// </summary>
        private string UVControlR1CCW
        {
            set
            {
                if (value == null)
                    uvControlR1CCW = "";
                else
                {
                    if (!string.Equals(uvControlR1CCW, value))
                    {
                        uvControlR1CCW = value == null ? "" : value;
                        if (operationMode != OperationMode.DialogBox)
                            MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlR1HW",
                                value);
                    }
                }
            }
        }
    }
}
