/*
 * Builds the printer-options window in one of two operation modes: a modal dialog with OK and
 * Cancel, or a window with a menu and an editable PM command line. The constructor first settles
 * the printer model, ink set, colour mode, print quality mode and print resolution by sending text
 * queries through PMCommands. It then loads every setting, either by inspecting the supplied PM
 * commands (dialog) or from the saved private profile (other mode). Next it walks a fixed table of
 * option categories, asks PMCommands for each option's title and allowed values, and creates a
 * checkbox or label plus a NumericUpDown, ComboBox or TextBox, stored in parallel arrays indexed
 * by display position. Last, it sizes one or two columns, adds the controls, builds the caption
 * and, when the shown size differs from the computed one, recomputes column widths and calls
 * ResizeContent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace PMCommandTool
{
    public partial class PMCommandToolForm : Form
    {
        //***************************************************************************
        // Constructor
        //***************************************************************************

        public PMCommandToolForm(
            OperationMode operationMode,
            String application,                          // Inkjet
            String language,                             // English
            String printerModel,                         // VJ-1948WX
            String inkSet,                               // KCMY
            String colorMode,                            // KCMY
            String printQualityMode,                     // HIGH
            int    printResolutionCR,                    // 1440
            int    printResolutionPF,                    // 1440
            int    nBitsPerDot,                          // 2 bits per dot
            String sideMargin,                           // 70
            String layerPrintingMethod,                  // Off
            String multiplePassLayerPrinting,            // Off
            String pmCommands,
            String title,
            String outFileName)
        {
            // modelName starts as the normalised model key, but it is reused later as a scratch
            // holder for query answers (the colour-mode check and the first resolution check). Its
            // value after the model test is not the model name. sts becomes true for exactly one
            // recognised spelling, and only the caption code reads it.
            String modelName;
            Boolean sts;
            // Spaces and hyphens are removed and the result is upper-cased, so the comparisons
            // below accept loose spellings. For example, "ab-1 2" becomes "AB12". The raw
            // printerModel parameter is left untouched unless a branch below replaces it.
            modelName = printerModel.Replace(" ", "").Replace("-", "").ToUpper();
            // For the two recognised short-hand spellings, printerModel is replaced by a canonical
            // model string. Every later PMCommands query is built from that string, while
            // PrinterModelFullName only feeds the window caption.
            if (modelName.Equals("MSJP2") || modelName.Equals("JP2"))
            {
                PrinterModelFullName = "MS JP2";
                printerModel = "VJ-1948WX";
                sts = false;
            }
            else if (modelName.Equals("MSJP1V2") || modelName.Equals("JP1V2"))
            {
                PrinterModelFullName = "MS JP1 v2";
                printerModel = "XPJ-1682WR";
                sts = false;
            }
            else if (modelName.Equals("XPJ1682D"))
            {
                // In this branch printerModel keeps the spelling the caller passed, and only the
                // display name and the sts flag change. With sts true, the caption omits the ink
                // set even when it differs from the colour mode.
                PrinterModelFullName = "STS XPJ-1682D";
                sts = true;
            }
            else
            {
                // Any other model is shown with a fixed prefix in front of the caller's own
                // spelling, and it is queried under that spelling.
                PrinterModelFullName = String.Format("SYBELIX {0}", printerModel);
                sts = false;
            }

            // The application name is compared ignoring case. Replacing an empty layer printing
            // method with a placeholder here matters because _layerPrintingMethod is computed
            // below from the replaced value. That flag then becomes false, so the option is
            // treated as given on the command line: it is not shown, and its value is appended to
            // the layer-dependent queries.
            if (String.Compare(application, "Monolith", true) == 0)
            {
                if (String.IsNullOrEmpty(layerPrintingMethod))
                {
                    layerPrintingMethod = "Unspecified";
                }
            }

            // Both DPI values are fixed at 96 here, so every size below is computed for the 96-DPI
            // baseline. Scaling to the real screen is left to the AutoScale settings and to the
            // recalculation at the end of the constructor.
            int dpiX = 96, dpiY = 96;
            // These base sizes drive the whole layout. spaceHeight is the height of one option row
            // and is multiplied by the row count when the client height is computed. The button
            // sizes position OK and Cancel against the right edge in dialog mode.
            int spaceHeight = ScaleForDpi(dpiY, 28);
            int textHeight = ScaleForDpi(dpiY, 20);
            int buttonHeight = ScaleForDpi(dpiY, 23);
            int okButtonWidth = ScaleForDpi(dpiX, 80);
            int okButtonHeight = buttonHeight;
            int cancelButtonWidth = okButtonWidth;
            int cancelButtonHeight = buttonHeight;

            int contentWidthTwoColumns = ScaleForDpi(dpiX, 450) * 2 + ScaleForDpi(dpiX, 1);    // Two columns because there are enough UV-Control options to warrant a second column
            int contentWidth = ScaleForDpi(dpiX, 450);                                  // One column because there are not enough UV-Control options to warrant a second column
            // The separator and text-box geometry is used only in the menu-window mode. The text
            // box is inset by textBox_Left on both sides, which is why its width subtracts twice
            // that inset.
            int separatorPBH_Left = 0;
            int separatorPB_Width = contentWidth;
            int separatorPB_Height = ScaleForDpi(dpiY, 2);
            int textBox_Left = ScaleForDpi(dpiX, 12);
            int textBox_Width = contentWidth - textBox_Left * 2;                 // "contentWidth - 24" if dpiX==96, or "contentWidth - 36" if dpiX==144, ...
            int textBox_Height = textHeight;
            // tabIndex is incremented each time a control is created, so the tab order follows
            // creation order: buttons or menu first, then each option's checkbox or label, control
            // and units label.
            int tabIndex = 0;

            // Each of these flags is true when the matching argument was not supplied (it is
            // empty). A true flag means the option may be shown and edited and its value is taken
            // from the PM commands or the profile. A false flag hides the option and keeps the
            // command-line value.
            Boolean _layerPrintingMethod   = String.IsNullOrEmpty(layerPrintingMethod);
            Boolean _multiplePassLayerPrinting = String.IsNullOrEmpty(multiplePassLayerPrinting);
            // _printQualityMode is true only when no mode was named and both resolutions are
            // positive, i.e. the mode has to be derived from the resolution. For example, an empty
            // mode with CR 720 and PF 0 gives false, and the normal branch that takes the first
            // listed mode is used instead.
            Boolean _printQualityMode      = String.IsNullOrEmpty(printQualityMode) && printResolutionCR > 0 && printResolutionPF > 0;
            Boolean _sideMargin            = String.IsNullOrEmpty(sideMargin);

            // dpiXa and dpiYa record the effective DPI. They stay at 96 unless the form ends up
            // with a different client size than computed, in which case they are derived from the
            // size ratio at the end of the constructor.
            dpiXa = 96;
            dpiYa = 96;

            // InitializeComponent runs before any control is created here, so the components
            // container passed to the ToolTip constructor below already exists.
            InitializeComponent();

            #region "Title, color modes, etc"

            // The arguments are copied into fields first, because the option queries and the
            // caption later read the fields, and some of them (ink set, colour mode, quality mode)
            // are corrected below.
            this.operationMode = operationMode;
            this.outFileName = outFileName;
            this.application = application;
            this.language = language;
            this.printerModel = printerModel;
            // With an ink set given, the colour mode is kept only if PMCommands returns a
            // non-empty answer for that exact combination. Otherwise, or when no colour mode was
            // given, the colour mode falls back to the ink set's own name.
            if (!String.IsNullOrEmpty(inkSet))
            {
                this.inkSet = inkSet;
                if (!String.IsNullOrEmpty(colorMode))
                {
                    // modelName is only a holder for the answer here. The --keep-notation flag is
                    // passed so the answer can be tested for emptiness without changing the
                    // caller's spelling.
                    modelName = PMCommands.GetString(String.Format("color-modes --application=\"{0}\" --printer-model=\"{1}\" --ink-set=\"{2}\" --color-mode=\"{3}\" --keep-notation", application, printerModel, inkSet, colorMode));
                    if (!String.IsNullOrEmpty(modelName))
                        this.colorMode = colorMode;
                    else
                        this.colorMode = inkSet;
                }
                else
                    this.colorMode = inkSet;
            }
            else if (!String.IsNullOrEmpty(colorMode))
            {
                // With only a colour mode given, the ink set is chosen from the list of ink sets
                // that support it.
                String[] textArray;
                textArray = PMCommands.GetStringArray(String.Format("ink-sets --application=\"{0}\" --printer-model=\"{1}\" --color-mode=\"{2}\" --keep-notation", application, printerModel, colorMode));
                // For colour mode "K" the last listed ink set is taken, and for every other mode
                // the first. For example, an answer {"A","B","C"} gives "C" for "K" and "A"
                // otherwise. With no usable answer the colour mode itself is used as the ink set.
                if (colorMode.Equals("K") == true && textArray.Length > 0 && !String.IsNullOrEmpty(textArray[textArray.Length-1]))
                    this.inkSet = textArray[textArray.Length-1];
                else if (textArray.Length > 0 && !String.IsNullOrEmpty(textArray[0]))
                    this.inkSet = textArray[0];
                else
                    this.inkSet = colorMode;
                this.colorMode = colorMode;
            }
            else
            {
                // Neither value was supplied, so both fall back to the same fixed default. The
                // caption then shows no separate ink set.
                this.inkSet = "KCMY"; this.colorMode = "KCMY";
            }
            // The resolved values are written back into the parameters because the many
            // String.Format calls below use the parameter names, not the fields.
            inkSet = this.inkSet;
            colorMode = this.colorMode;
            // Only 1 and 2 bits per dot are kept, and any other value becomes -1. For example, 4
            // becomes -1, and that -1 is then passed as --n-bits-per-dot to every option query and
            // to the generate command.
            nBitsPerDot = (nBitsPerDot == 1) ? 1 : ((nBitsPerDot == 2) ? 2 : -1);
            this.nBitsPerDot = nBitsPerDot;

            //
            // Print Quality Mode, Print Resolution Crosscarriage, Print Resolution Paper Feed
            //
            this.printQualityMode = printQualityMode;
            if (_printQualityMode == true)                                                  // Command-line specified print quality mode using --print-resolution-cr and --print-resolution-pf: overrides --print-quality-mode
            {
                if (this.operationMode == OperationMode.DialogBox)                          // Toolbox
                {
                    // Without PM commands nothing is inspected. The local printQualityMode then
                    // stays as supplied, which is empty in this branch, and the resolution match
                    // below is skipped.
                    if (!String.IsNullOrEmpty(pmCommands))
                    {
                        printQualityMode = PMCommands.GetString(String.Format(             // See if PrintQualityMode is specified in PMCommands
                            "inspect --application=\"{0}\" --printer-model=\"{1}\" --ink-set=\"{2}\" --color-mode=\"{3}\" --PM-commands=\"{4}\" --setting=PrintQualityMode",
                            application, printerModel, inkSet, colorMode, escapeArgument(pmCommands)));
                    }
                }
                else                                                                        // Printer Drive
                {
                    // In the menu-window mode, the candidate is the print quality mode last saved
                    // to the private profile under the product's section.
                    printQualityMode = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "PrintQualityMode");
                }

                if (printResolutionCR > 0 && printResolutionPF > 0)                         // Check if print quality mode is compatible with the print resolution specified
                {
                    if (!String.IsNullOrEmpty(printQualityMode))                            // Check if print resolution still matches the specified resolution
                    {
                        // The candidate is kept only if its resolution, returned as text of the
                        // form CRxPF, equals the requested pair. For example, "720x1440" splits on
                        // 'x' into {"720","1440"} and matches CR 720 and PF 1440 only. int.Parse
                        // throws on non-numeric parts, and the exception leaves the constructor.
                        modelName = PMCommands.GetString(String.Format(
                            "print-resolutions --application=\"{0}\" --printer-model=\"{1}\" --ink-set=\"{2}\" --color-mode=\"{3}\" --print-quality-mode=\"{4}\"",
                            application, printerModel, inkSet, colorMode, printQualityMode));
                        if (!String.IsNullOrEmpty(modelName))
                        {
                            String[] pair = modelName.Split('x', 'X');
                            if (pair.Length > 1 && int.Parse(pair[0]) == printResolutionCR && int.Parse(pair[1]) == printResolutionPF)
                                this.printQualityMode = printQualityMode;
                        }
                    }

                    // No candidate matched, so the first mode listed for this exact resolution
                    // pair is taken. Both the field and the local are set, because later queries
                    // use the local.
                    if (String.IsNullOrEmpty(this.printQualityMode))                        // Get print quality mode from print resolution
                    {
                        String[] textArray = PMCommands.GetStringArray(String.Format(
                            "print-quality-modes --application=\"{0}\" --printer-model=\"{1}\" --ink-set=\"{2}\" --color-mode=\"{3}\" --print-resolution-cr={4} --print-resolution-pf={5}",
                            application, printerModel, inkSet, colorMode, printResolutionCR, printResolutionPF));
                        if (textArray.Length > 0)
                            this.printQualityMode = printQualityMode = textArray[0];        // First print quality mode for selected printer and print resolution
                    }
                }
                // If the resolution lookup also found nothing, the mode falls back to the first
                // one listed for the printer, ink set and colour mode, without regard to
                // resolution.
                if (String.IsNullOrEmpty(this.printQualityMode))                            // Get print quality mode for printer and colour mode
                {
                    String[] textArray = PMCommands.GetStringArray(String.Format(
                        "print-quality-modes --application=\"{0}\" --printer-model=\"{1}\" --ink-set=\"{2}\" --color-mode=\"{3}\"",
                        application, printerModel, inkSet, colorMode));
                    if (textArray.Length > 0)
                        this.printQualityMode = printQualityMode = textArray[0];            // First print quality mode for selected printer
                }
                // When every lookup has failed, construction stops with a localised exception
                // naming the model, ink set and colour mode, so no window is built for an unknown
                // combination.
                if (String.IsNullOrEmpty(this.printQualityMode))
                    throw new Exception(String.Format(Resources.GetLocalizedString("{0} failed for unknown printer model - {1},{2},{3}"), Resources.GetLocalizedString(MainController.AssemblyTitle), printerModel, inkSet, colorMode));
            }
            else
            {
                // This branch covers a mode given by name and a mode left empty without a usable
                // resolution pair. An empty mode takes the first listed mode.
                if (String.IsNullOrEmpty(this.printQualityMode))                            // No print quality mode specified
                {
                    // Get print quality mode for printer and colour mode
                    String[] textArray = PMCommands.GetStringArray(String.Format(
                        "print-quality-modes --application=\"{0}\" --printer-model=\"{1}\" --ink-set=\"{2}\" --color-mode=\"{3}\"",
                        application, printerModel, inkSet, colorMode));
                    if (textArray.Length > 0)
                        this.printQualityMode = printQualityMode = textArray[0];            // First print quality mode for selected printer
                }
                else                                                                        // PM commands specify print quality
                {
                    // A named mode is checked by asking for its resolution. An empty answer means
                    // the mode is not known for this combination, and the first listed mode
                    // replaces it.
                    String resolution = PMCommands.GetString(String.Format(
                        "print-resolutions --application=\"{0}\" --printer-model=\"{1}\" --ink-set=\"{2}\" --color-mode=\"{3}\" --print-quality-mode=\"{4}\"",
                        application, printerModel, inkSet, colorMode, printQualityMode));
                    if (String.IsNullOrEmpty(resolution))
                    {
                        String[] textArray = PMCommands.GetStringArray(String.Format(
                            "print-quality-modes --application=\"{0}\" --printer-model=\"{1}\" --ink-set=\"{2}\" --color-mode=\"{3}\"",
                            application, printerModel, inkSet, colorMode));
                        if (textArray.Length > 0)
                            this.printQualityMode = printQualityMode = textArray[0];        // First print quality mode for selected printer
                    }
                    else
                    {
                        // Splitting also on '\n' drops any second line of the answer from the
                        // numbers. For example, "720x720\nextra" gives {"720","720","extra"}, and
                        // only the first two parts are parsed.
                        String[] pair = resolution.Split('x', 'X', '\n');
                        if (pair.Length >= 2)
                        {
                            // A resolution with a zero or negative part is treated like an unknown
                            // mode and replaced by the first listed mode. A positive pair leaves
                            // the named mode in place.
                            if (int.Parse(pair[0]) <= 0 || int.Parse(pair[1]) <= 0)
                            {
                                String[] textArray = PMCommands.GetStringArray(String.Format(
                                    "print-quality-modes --application=\"{0}\" --printer-model=\"{1}\" --ink-set=\"{2}\" --color-mode=\"{3}\"",
                                    application, printerModel, inkSet, colorMode));
                                if (textArray.Length > 0)
                                    this.printQualityMode = printQualityMode = textArray[0];    // First print quality mode for selected printer
                            }
                        }
                    }
                }
                // Both branches end with a guarantee: from here on this.printQualityMode is
                // non-empty, or the constructor has thrown.
                if (String.IsNullOrEmpty(this.printQualityMode))
                    throw new Exception(String.Format(Resources.GetLocalizedString("{0} failed for unknown printer model - {1},{2},{3},{4}"), Resources.GetLocalizedString(MainController.AssemblyTitle), printerModel, inkSet, colorMode, printQualityMode));
            }

            //=========================================================
            //  3. Record the print resolution for future reference
            //=========================================================

            String answer = PMCommands.GetString(String.Format(
                "print-resolutions --application=\"{0}\" --printer-model=\"{1}\" --ink-set=\"{2}\" --color-mode=\"{3}\" --print-quality-mode=\"{4}\"",
                application, printerModel, inkSet, colorMode, printQualityMode));

            // The final mode must have a resolution. Otherwise construction stops with a localised
            // error, because the caption and the print-quality query below depend on the
            // resolution values.
            if (String.IsNullOrEmpty(answer))
                throw new Exception(String.Format(Resources.GetLocalizedString("{0} failed. The print quality mode is unknown for {1}."),
                    Resources.GetLocalizedString(MainController.AssemblyTitle), printerModel));
            // The answer is split the same way as above. For example, "1440x720" sets
            // printResolutionCR to 1440 and printResolutionPF to 720, overwriting the caller's
            // values, so the caption always shows the mode's own resolution.
            String[] cosa = answer.Split('x', 'X', '\n');
            // With fewer than two parts the caller's resolution values are kept unchanged, both in
            // the locals and in the fields.
            if (cosa.Length >= 2)
            {
                printResolutionCR = int.Parse(cosa[0]);
                printResolutionPF = int.Parse(cosa[1]);
                this.printResolutionCR = printResolutionCR;
                this.printResolutionPF = printResolutionPF;
            }

            //================================
            //  4. PM Commands by category
            //================================
            this.layerPrintingMethod = layerPrintingMethod;
            this.multiplePassLayerPrinting = multiplePassLayerPrinting;
            this.sideMargin = sideMargin;
            // In dialog mode every setting is read by inspecting the supplied PM commands. The
            // command prefix ends in --setting=, so each call only appends the setting's name.
            if (this.operationMode == OperationMode.DialogBox)                          // Enabled only when the PMCommandTool is active.
            {
                String cmd = String.Format("inspect --application=\"{0}\" --printer-model=\"{1}\" --ink-set=\"{2}\" --color-mode=\"{3}\" --PM-commands=\"{4}\" --setting=",
                    application, printerModel, inkSet, colorMode, escapeArgument(pmCommands));
                // When the mode was derived from the resolution, a PrintQualityMode found in the
                // PM commands still wins, but only if its own resolution equals the current pair.
                // This keeps the caption's resolution and the mode consistent.
                if (_printQualityMode == true)
                {
                    answer = PMCommands.GetString(cmd + "PrintQualityMode");
                    if (!String.IsNullOrEmpty(answer))
                    {
                        String resolution = PMCommands.GetString(String.Format(
                            "print-resolutions --application=\"{0}\" --printer-model=\"{1}\" --ink-set=\"{2}\" --color-mode=\"{3}\" --print-quality-mode=\"{4}\"",
                            application, printerModel, inkSet, colorMode, answer));
                        if (!String.IsNullOrEmpty(resolution))
                        {
                            String[] pair = resolution.Split('x', 'X');
                            if (pair.Length >= 2 && printResolutionCR == int.Parse(pair[0]) && printResolutionPF == int.Parse(pair[1]))
                                this.printQualityMode = printQualityMode = answer;
                        }
                    }
                }
                // Each call fills the field for one setting. These fields are the values the
                // option controls below start from, so an empty answer leaves that option
                // unchecked. Some setting names end in "Op" and others do not, and the names must
                // match exactly what the inspect command expects.
                userDefinition = PMCommands.GetString(cmd + "UserDefinition");
                dotFamily = PMCommands.GetString(cmd + "DotFamilyOp");
                dotSize = PMCommands.GetString(cmd + "DotSizeOp");
                dotSizeWV = PMCommands.GetString(cmd + "DotSizeWVOp");
                nPasses = PMCommands.GetString(cmd + "NPassesOp");
                carriageSpeed = PMCommands.GetString(cmd + "CarriageSpeedOp");
                printDirection = PMCommands.GetString(cmd + "PrintDirectionOp");
                effect = PMCommands.GetString(cmd + "EffectOp");
                shuttleWidth = PMCommands.GetString(cmd + "ShuttleWidth");
                // The side margin is read from the PM commands only when none was given on the
                // command line. Otherwise the argument stored above is kept, and the SideMargin
                // option is not shown.
                if (_sideMargin == true)                                                // Side margin not specified at the command-line: take it from PMCommands
                    this.sideMargin = PMCommands.GetString(cmd + "SideMargin");
                startFeed = PMCommands.GetString(cmd + "StartFeed");
                mediaFeedAdj = PMCommands.GetString(cmd + "MediaFeedAdj");
                mediaThickness = PMCommands.GetString(cmd + "MediaThickness");
                mediaVacuum = PMCommands.GetString(cmd + "MediaVacuum");
                mediaCuttingMethod = PMCommands.GetString(cmd + "MediaCuttingMethod");
                dryingTime = PMCommands.GetString(cmd + "DryingTime");
                preheaterTemp = PMCommands.GetString(cmd + "PreheaterTemp");
                platenHeaterTemp = PMCommands.GetString(cmd + "PlatenHeaterTemp");
                dryerTemp = PMCommands.GetString(cmd + "DryerTemp");
                airHeaterTemp = PMCommands.GetString(cmd + "AirHeaterTemp");
                if (_layerPrintingMethod == true)                                       // Layer printing method not specified at the command-line
                    this.layerPrintingMethod = PMCommands.GetString(cmd + "LayerPrintingMethod");
                layerPrintingSpeed = PMCommands.GetString(cmd + "LayerPrintingSpeed");
                printCount = PMCommands.GetString(cmd + "PrintCount");
                printCountForWhiteLayer = PMCommands.GetString(cmd + "PrintCountForWhiteLayer");
                printCountForVarnishLayer = PMCommands.GetString(cmd + "PrintCountForVarnishLayer");
                printCountForMetallicLayer = PMCommands.GetString(cmd + "PrintCountForMetallicLayer");
                printCountInterval = PMCommands.GetString(cmd + "PrintCountInterval");
                uvRadiationMethod = PMCommands.GetString(cmd + "UVRadiationMethod");

                // The CW fields are read from the settings ending in OW, and the CCW fields from
                // those ending in HW. The profile branch below uses the same pairing, so both must
                // be changed together.
                uvControlL1CW = PMCommands.GetString(cmd + "UVControlL1OW");
                uvControlR1CW = PMCommands.GetString(cmd + "UVControlR1OW");
                uvControlL2CW = PMCommands.GetString(cmd + "UVControlL2OW");
                uvControlR2CW = PMCommands.GetString(cmd + "UVControlR2OW");
                uvControlL3CW = PMCommands.GetString(cmd + "UVControlL3OW");
                uvControlR3CW = PMCommands.GetString(cmd + "UVControlR3OW");
                uvControlL4CW = PMCommands.GetString(cmd + "UVControlL4OW");
                uvControlR4CW = PMCommands.GetString(cmd + "UVControlR4OW");
                uvControlL5CW = PMCommands.GetString(cmd + "UVControlL5OW");
                uvControlR5CW = PMCommands.GetString(cmd + "UVControlR5OW");
                uvControlL6CW = PMCommands.GetString(cmd + "UVControlL6OW");
                uvControlR6CW = PMCommands.GetString(cmd + "UVControlR6OW");

                uvControlL1CCW = PMCommands.GetString(cmd + "UVControlL1HW");
                uvControlR1CCW = PMCommands.GetString(cmd + "UVControlR1HW");
                uvControlL2CCW = PMCommands.GetString(cmd + "UVControlL2HW");
                uvControlR2CCW = PMCommands.GetString(cmd + "UVControlR2HW");
                uvControlL3CCW = PMCommands.GetString(cmd + "UVControlL3HW");
                uvControlR3CCW = PMCommands.GetString(cmd + "UVControlR3HW");
                uvControlL4CCW = PMCommands.GetString(cmd + "UVControlL4HW");
                uvControlR4CCW = PMCommands.GetString(cmd + "UVControlR4HW");
                uvControlL5CCW = PMCommands.GetString(cmd + "UVControlL5HW");
                uvControlR5CCW = PMCommands.GetString(cmd + "UVControlR5HW");
                uvControlL6CCW = PMCommands.GetString(cmd + "UVControlL6HW");
                uvControlR6CCW = PMCommands.GetString(cmd + "UVControlR6HW");

                nUVScans = PMCommands.GetString(cmd + "NUVScans");
                printheadHeight = PMCommands.GetString(cmd + "PrintheadHeight");
                printheadSelection = PMCommands.GetString(cmd + "PrintheadSelection");
                nozzleRowSelection = PMCommands.GetString(cmd + "NozzleRowSelection");
                if (_multiplePassLayerPrinting == true)                                 // Multiple pass layer printing not specified at the command-line
                    this.multiplePassLayerPrinting = PMCommands.GetString(cmd + "MultiplePassLayerPrinting");
                totalNumberOfJobs = PMCommands.GetString(cmd + "TotalNumberOfJobs");
                currentJobNumber = PMCommands.GetString(cmd + "CurrentJobNumber");
                tableHeightChange = PMCommands.GetString(cmd + "TableHeightChange");
                printingAreaIndication = PMCommands.GetString(cmd + "PrintingAreaIndication");
                fileName = PMCommands.GetString(cmd + "FileName");
                userName = PMCommands.GetString(cmd + "UserName");
                // UV control is not inspected but derived: it is "Off" when all 24 UV values (12
                // of each group) are empty, and "On" as soon as any one is present.
                this.uvControl = (String.IsNullOrEmpty(uvControlL1CW) && String.IsNullOrEmpty(uvControlR1CW) &&
                                  String.IsNullOrEmpty(uvControlL2CW) && String.IsNullOrEmpty(uvControlR2CW) &&
                                  String.IsNullOrEmpty(uvControlL3CW) && String.IsNullOrEmpty(uvControlR3CW) &&
                                  String.IsNullOrEmpty(uvControlL4CW) && String.IsNullOrEmpty(uvControlR4CW) &&
                                  String.IsNullOrEmpty(uvControlL5CW) && String.IsNullOrEmpty(uvControlR5CW) &&
                                  String.IsNullOrEmpty(uvControlL6CW) && String.IsNullOrEmpty(uvControlR6CW) &&

                                  String.IsNullOrEmpty(uvControlL1CCW) && String.IsNullOrEmpty(uvControlR1CCW) &&
                                  String.IsNullOrEmpty(uvControlL2CCW) && String.IsNullOrEmpty(uvControlR2CCW) &&
                                  String.IsNullOrEmpty(uvControlL3CCW) && String.IsNullOrEmpty(uvControlR3CCW) &&
                                  String.IsNullOrEmpty(uvControlL4CCW) && String.IsNullOrEmpty(uvControlR4CCW) &&
                                  String.IsNullOrEmpty(uvControlL5CCW) && String.IsNullOrEmpty(uvControlR5CCW) &&
                                  String.IsNullOrEmpty(uvControlL6CCW) && String.IsNullOrEmpty(uvControlR6CCW)) ? "Off" : "On";
                // The generate command is rebuilt from the resolved fields rather than the raw
                // arguments, so its result reflects the corrected ink set, colour mode, quality
                // mode, bits per dot and side margin together with the supplied PM commands.
                cmd = String.Format(
                     "generate --language=\"{0}\" ", this.language) + String.Format(
                     "--application=\"{0}\" ", this.application) + String.Format(
                     "--printer-model=\"{0}\" ", this.printerModel) + String.Format(
                     "--ink-set=\"{0}\" ", this.inkSet) + String.Format(
                     "--color-mode=\"{0}\" ", this.colorMode) + String.Format(
                     "--print-quality-mode=\"{0}\" ", this.printQualityMode) + String.Format(
                     "--n-bits-per-dot=\"{0}\" ", this.nBitsPerDot) + String.Format(
                     "--side-margin=\"{0}\" ", this.sideMargin) + String.Format(
                     "--pm-commands=\"{0}\" ", escapeArgument(pmCommands));
                // pmCommandsInitial keeps the generated command text produced at start-up,
                // separate from any later edits.
                pmCommandsInitial = PMCommands.GetString(cmd);
            }
            else
            {
                // In the menu-window mode every setting comes from the private profile under the
                // product section, and the supplied PM commands are not inspected. Unlike the
                // dialog branch, the resolution is not checked against the saved quality mode
                // here.
                if (_printQualityMode == true)                                             // Print quality mode not specified: take it from the saved settings
                    this.printQualityMode = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "PrintQualityMode");
                userDefinition = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UserDefinition");
                dotFamily = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "DotFamily");
                dotSize = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "DotSize");
                dotSizeWV = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "DotSizeWV");
                nPasses = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "NPasses");
                carriageSpeed = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "CarriageSpeed");
                printDirection = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "PrintDirection");
                effect = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "Effect");
                shuttleWidth = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "ShuttleWidth");
                if (_sideMargin == true)                                                   // Side margin not specified: take it from the saved settings
                    this.sideMargin = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "SideMargin");
                startFeed = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "StartFeed");
                mediaFeedAdj = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "MediaFeedAdj");
                mediaThickness = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "MediaThickness");
                mediaVacuum = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "MediaVacuum");
                mediaCuttingMethod = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "MediaCuttingMethod");
                dryingTime = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "DryingTime");
                preheaterTemp = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "PreheaterTemp");
                platenHeaterTemp = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "PlatenHeaterTemp");
                dryerTemp = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "DryerTemp");
                airHeaterTemp = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "AirHeaterTemp");
                if (_layerPrintingMethod == true)
                    this.layerPrintingMethod = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "LayerPrintingMethod");
                layerPrintingSpeed = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "LayerPrintingSpeed");
                printCount = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "PrintCount");
                printCountForWhiteLayer = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "PrintCountForWhiteLayer");
                printCountForVarnishLayer = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "PrintCountForVarnishLayer");
                printCountForMetallicLayer = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "PrintCountForMetallicLayer");
                printCountInterval = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "PrintCountInterval");
                uvRadiationMethod = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVRadiationMethod");
                // Here the UV control state is read as a saved value rather than derived from the
                // 24 UV values as in the dialog branch.
                uvControl = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControl");

                uvControlL1CW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlL1OW");
                uvControlR1CW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlR1OW");
                uvControlL2CW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlL2OW");
                uvControlR2CW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlR2OW");
                uvControlL3CW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlL3OW");
                uvControlR3CW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlR3OW");
                uvControlL4CW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlL4OW");
                uvControlR4CW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlR4OW");
                uvControlL5CW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlL5OW");
                uvControlR5CW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlR5OW");
                uvControlL6CW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlL6OW");
                uvControlR6CW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlR6OW");

                uvControlL1CCW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlL1HW");
                uvControlR1CCW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlR1HW");
                uvControlL2CCW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlL2HW");
                uvControlR2CCW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlR2HW");
                uvControlL3CCW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlL3HW");
                uvControlR3CCW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlR3HW");
                uvControlL4CCW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlL4HW");
                uvControlR4CCW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlR4HW");
                uvControlL5CCW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlL5HW");
                uvControlR5CCW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlR5HW");
                uvControlL6CCW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlL6HW");
                uvControlR6CCW = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UVControlR6HW");

                nUVScans = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "NUVScans");
                printheadHeight = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "PrintheadHeight");
                printheadSelection = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "PrintheadSelection");
                nozzleRowSelection = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "NozzleRowSelection");
                this.multiplePassLayerPrinting = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "MultiplePassLayerPrinting");
                totalNumberOfJobs = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "TotalNumberOfJobs");
                currentJobNumber = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "CurrentJobNumber");
                tableHeightChange = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "TableHeightChange");
                printingAreaIndication = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "PrintingAreaIndication");
                fileName = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "FileName");
                userName = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "UserName");
            }
            #endregion "Title, color modes, etc"

            #region "Controls"
            // The option, column and row counts start at zero and are set after the option loop
            // has run.
            nOptions = 0;
            nColumns = 0;
            nRows = 0;
            // Delays are in milliseconds: a tip stays up for 20 seconds, appears after half a
            // second and reappears after 100 ms when moving between controls. The timer shares the
            // initial delay so its ticks line up with the tooltip's own delay.
            toolTip = new ToolTip(components);
            toolTip.AutoPopDelay = 20000;
            toolTip.InitialDelay = 500;
            toolTip.ReshowDelay = 100;
            toolTipTimer = new System.Windows.Forms.Timer();
            toolTipTimer.Interval = toolTip.InitialDelay;
            toolTipTimer.Tick += new EventHandler(toolTipTimer_Tick);
            // ToolTip does not expose its window handle publicly, so the non-public Handle
            // property is read by reflection. It is then sent the standard message that sets a
            // maximum tip width, which makes long descriptions wrap. If the property is not found
            // the tooltip keeps its default width.
            if (typeof(ToolTip).GetProperty("Handle", BindingFlags.NonPublic | BindingFlags.Instance) != null)
            {
                IntPtr hwnd = (IntPtr)typeof(ToolTip).InvokeMember("Handle", BindingFlags.NonPublic |
                            BindingFlags.Instance | BindingFlags.GetProperty, null, toolTip, null);
                Win32.SendMessage(hwnd, Win32.TTM_SETMAXTIPWIDTH, 0, ScaleForDpi(dpiX, 300));  // Maximum tip width
            }
            // Only the controls of the active mode are created: OK and Cancel for the dialog, or
            // the menu, separator and PM command text box for the menu window. Later code checks
            // the mode again before touching any of them.
            if (this.operationMode == OperationMode.DialogBox)              // Dialog box
            {
                //================
                //  OK / Cancel
                //================
                okButton = new Button();
                cancelButton = new Button();
            }
            else                                                            // Printer driver
            {
                //================
                //  Menu
                //================
                mainMenuStrip = new MenuStrip();
                fileToolStripMenuItem = new ToolStripMenuItem();
                exitToolStripMenuItem = new ToolStripMenuItem();
                editToolStripMenuItem = new ToolStripMenuItem();
                undoToolStripMenuItem = new ToolStripMenuItem();
                cutToolStripSeparator = new ToolStripSeparator();
                cutToolStripMenuItem = new ToolStripMenuItem();
                copyToolStripMenuItem = new ToolStripMenuItem();
                pasteToolStripMenuItem = new ToolStripMenuItem();
                deleteToolStripMenuItem = new ToolStripMenuItem();
                selectAllToolStripSeparator = new ToolStripSeparator();
                selectAllToolStripMenuItem = new ToolStripMenuItem();
                // The same setting guards creating the Tools items here and adding and configuring
                // them below, so those fields are only used when they exist.
                if (PMCommandTool.Properties.Settings.Default.ToolsMenuEnabled)
                {
                    toolsToolStripMenuItem = new ToolStripMenuItem();
                    readToolStripMenuItem = new ToolStripMenuItem();
                    writeToolStripMenuItem = new ToolStripMenuItem();
                }
                helpToolStripMenuItem = new ToolStripMenuItem();
                aboutToolStripMenuItem = new ToolStripMenuItem();
                //=================
                separatorLabel = new Label();
                pmCommandsTextBox = new TextBox();
                // Layout is suspended for the menu strip and the form while dozens of controls are
                // configured. Both are resumed near the end of the constructor, the menu strip
                // only in the mode that created it.
                mainMenuStrip.SuspendLayout();
            }
            this.SuspendLayout();

            if (this.operationMode == OperationMode.DialogBox)
            {
                // 
                // okButton
                // 
                okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                // Setting DialogResult lets a button close a modal form with that result on its
                // own. Both buttons also have Click handlers, and they are anchored bottom-right
                // so they follow the corner when the form is resized.
                okButton.DialogResult = DialogResult.OK;
                okButton.Name = "okButton";
                okButton.Size = new Size(okButtonWidth, okButtonHeight);
                okButton.TabIndex = tabIndex++;
                okButton.Text = Resources.GetLocalizedString("OK");
                okButton.UseVisualStyleBackColor = true;
                okButton.Click += new EventHandler(okButton_Click);
                // 
                // cancelButton
                // 
                cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                cancelButton.DialogResult = DialogResult.Cancel;
                cancelButton.Name = "cancelButton";
                cancelButton.Size = new Size(cancelButtonWidth, cancelButtonHeight);
                cancelButton.TabIndex = tabIndex++;
                cancelButton.Text = Resources.GetLocalizedString("Cancel");
                cancelButton.UseVisualStyleBackColor = true;
                cancelButton.Click += new EventHandler(cancelButton_Click);
            }
            else
            {
                //
                // MenuStrip
                //
                if (PMCommandTool.Properties.Settings.Default.ToolsMenuEnabled)
                {
                    // The Tools menu is placed between Edit and Help only when enabled, and the
                    // other three menus appear in the same order either way.
                    mainMenuStrip.Items.AddRange(new ToolStripItem[] {
                        fileToolStripMenuItem,
                        editToolStripMenuItem,
                        toolsToolStripMenuItem,
                        helpToolStripMenuItem});
                }
                else
                {
                    mainMenuStrip.Items.AddRange(new ToolStripItem[] {
                        fileToolStripMenuItem,
                        editToolStripMenuItem,
                        helpToolStripMenuItem });
                }
                mainMenuStrip.Location = new Point(0, 0);
                mainMenuStrip.Name = "mainMenuStrip";
                mainMenuStrip.Size = new Size(contentWidth, 24);
                mainMenuStrip.TabIndex = tabIndex++;
                mainMenuStrip.Text = "mainMenuStrip";
                // 
                // fileToolStripMenuItem
                // 
                fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { exitToolStripMenuItem });
                fileToolStripMenuItem.Name = "fileToolStripMenuItem";
                fileToolStripMenuItem.Size = new Size(37, 20);
                fileToolStripMenuItem.Text = Resources.GetLocalizedString("&File");
                // 
                // exitToolStripMenuItem
                // 
                exitToolStripMenuItem.Name = "exitToolStripMenuItem";
                // The Edit and File items carry standard shortcut keys. Edit's DropDownOpening
                // handler runs each time the menu opens, before the items are shown.
                exitToolStripMenuItem.ShortcutKeys = Keys.F4 | Keys.Alt;
                exitToolStripMenuItem.Size = new Size(152, 22);
                exitToolStripMenuItem.Text = Resources.GetLocalizedString("E&xit");
                exitToolStripMenuItem.Click += new EventHandler(exitToolStripMenuItem_Click);
                // 
                // editToolStripMenuItem
                // 
                editToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                    undoToolStripMenuItem,
                    cutToolStripSeparator,
                    cutToolStripMenuItem,
                    copyToolStripMenuItem,
                    pasteToolStripMenuItem,
                    deleteToolStripMenuItem,
                    selectAllToolStripSeparator,
                    selectAllToolStripMenuItem});
                editToolStripMenuItem.Name = "editToolStripMenuItem";
                editToolStripMenuItem.Size = new Size(39, 20);
                editToolStripMenuItem.Text = Resources.GetLocalizedString("&Edit");
                editToolStripMenuItem.DropDownOpening += new EventHandler(editToolStripMenuItem_DropDownOpening);
                // 
                // undoToolStripMenuItem
                // 
                undoToolStripMenuItem.Name = "undoToolStripMenuItem";
                undoToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Z;
                undoToolStripMenuItem.Size = new Size(152, 22);
                undoToolStripMenuItem.Text = Resources.GetLocalizedString("&Undo");
                undoToolStripMenuItem.Click += new EventHandler(undoToolStripMenuItem_Click);
                // 
                // cutToolStripSeparator
                // 
                cutToolStripSeparator.Name = "cutToolStripSeparator";
                cutToolStripSeparator.Size = new Size(149, 6);
                // 
                // cutToolStripMenuItem
                // 
                cutToolStripMenuItem.Name = "cutToolStripMenuItem";
                cutToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.X;
                cutToolStripMenuItem.Size = new Size(152, 22);
                cutToolStripMenuItem.Text = Resources.GetLocalizedString("Cu&t");
                cutToolStripMenuItem.Click += new EventHandler(cutToolStripMenuItem_Click);
                // 
                // copyToolStripMenuItem
                // 
                copyToolStripMenuItem.Name = "copyToolStripMenuItem";
                copyToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.C;
                copyToolStripMenuItem.Size = new Size(152, 22);
                copyToolStripMenuItem.Text = Resources.GetLocalizedString("&Copy");
                copyToolStripMenuItem.Click += new EventHandler(copyToolStripMenuItem_Click);
                // 
                // pasteToolStripMenuItem
                // 
                pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
                pasteToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.V;
                pasteToolStripMenuItem.Size = new Size(152, 22);
                pasteToolStripMenuItem.Text = Resources.GetLocalizedString("&Paste");
                pasteToolStripMenuItem.Click += new EventHandler(pasteToolStripMenuItem_Click);
                // 
                // deleteToolStripMenuItem
                // 
                deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
                deleteToolStripMenuItem.ShortcutKeys = Keys.Delete;
                deleteToolStripMenuItem.Size = new Size(152, 22);
                deleteToolStripMenuItem.Text = Resources.GetLocalizedString("&Delete");
                deleteToolStripMenuItem.Click += new EventHandler(deleteToolStripMenuItem_Click);
                // 
                // selectAllToolStripSeparator
                // 
                selectAllToolStripSeparator.Name = "selectAllToolStripSeparator";
                selectAllToolStripSeparator.Size = new Size(149, 6);
                // 
                // selectAllToolStripMenuItem
                // 
                selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
                selectAllToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.A;
                selectAllToolStripMenuItem.Size = new Size(152, 22);
                selectAllToolStripMenuItem.Text = Resources.GetLocalizedString("Select &All");
                selectAllToolStripMenuItem.Click += new EventHandler(selectAllToolStripMenuItem_Click);
                if (PMCommandTool.Properties.Settings.Default.ToolsMenuEnabled)
                {
                    // 
                    // toolsToolStripMenuItem
                    // 
                    toolsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                    readToolStripMenuItem,
                    writeToolStripMenuItem});
                    toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
                    toolsToolStripMenuItem.Size = new Size(47, 20);
                    toolsToolStripMenuItem.Text = Resources.GetLocalizedString("&Tools");
                    // 
                    // readToolStripMenuItem
                    // 
                    readToolStripMenuItem.Name = "readToolStripMenuItem";
                    readToolStripMenuItem.Size = new Size(279, 22);
                    readToolStripMenuItem.Text = Resources.GetLocalizedString("&Read PM Commands from Print Data...");
                    readToolStripMenuItem.Click += new EventHandler(readToolStripMenuItem_Click_);
                    // 
                    // writeToolStripMenuItem
                    // 
                    writeToolStripMenuItem.Name = "writeToolStripMenuItem";
                    writeToolStripMenuItem.Size = new Size(279, 22);
                    writeToolStripMenuItem.Text = Resources.GetLocalizedString("&Write PM Commands to Print Data...");
                    writeToolStripMenuItem.Click += new EventHandler(writeToolStripMenuItem_Click_);
                }
                // 
                // helpToolStripMenuItem
                // 
                helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { aboutToolStripMenuItem });
                helpToolStripMenuItem.Name = "helpToolStripMenuItem";
                helpToolStripMenuItem.Size = new Size(44, 20);
                helpToolStripMenuItem.Text = Resources.GetLocalizedString("&Help");
                // 
                // aboutToolStripMenuItem
                // 
                aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
                aboutToolStripMenuItem.Size = new Size(152, 22);
                // The About item's text is a localised format string filled with the localised
                // assembly title.
                aboutToolStripMenuItem.Text = String.Format(Resources.GetLocalizedString("&About {0}"), Resources.GetLocalizedString(MainController.AssemblyTitle));
                aboutToolStripMenuItem.Click += new EventHandler(aboutToolStripMenuItem_Click);
                separatorLabel.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)); // Line separator
                separatorLabel.AutoSize = false;
                separatorLabel.BorderStyle = BorderStyle.Fixed3D;
                // The separator sits directly below the menu strip, using the strip's preferred
                // height, and the text box is placed a small gap below the separator.
                separatorLabel.Location = new Point(separatorPBH_Left, mainMenuStrip.PreferredSize.Height);
                separatorLabel.Name = "separatorLabel";
                separatorLabel.Size = new Size(separatorPB_Width, separatorPB_Height);
                separatorLabel.TabIndex = tabIndex++;
                separatorLabel.Text = "";
                pmCommandsTextBox.Anchor = (((AnchorStyles.Top
                        | AnchorStyles.Left)
                | AnchorStyles.Right)); // PM Command window
                pmCommandsTextBox.Location = new Point(textBox_Left, separatorLabel.Location.Y + separatorPB_Height + ScaleForDpi(dpiY, 9));
                pmCommandsTextBox.Name = "pmCommandsTextBox";
                pmCommandsTextBox.Size = new Size(textBox_Width, textBox_Height);
                pmCommandsTextBox.TabIndex = tabIndex++;
                // The text box reacts to losing focus, to key presses and to text changes. The
                // text-change handler is governed by the pmCommandsTextBox_TextChanged flags reset
                // below.
                pmCommandsTextBox.Leave += new EventHandler(pmCommandsTextBox_Leave);
                pmCommandsTextBox.KeyDown += new KeyEventHandler(pmCommandsTextBox_KeyDown);
                pmCommandsTextBox.TextChanged += new EventHandler(pmCommandsTextBox_TextChanged);
            }
            #endregion "Controls"

            #region "Revised dynamic display of options"
            // A checkbox wider than this base width, after scaling, is ignored when the width of
            // its column is chosen, so a single long title cannot widen a whole column.
            const int checkBoxContentWidth = 180;                               // Widest checkbox taken into account for the width of a column
            // All these arrays are parallel and indexed by display position i1, not by the Option
            // value: option[i1] says which option sits at that position. They are sized for every
            // option, though only the first nOptions entries are used.
            option = new Option[(int)Option.Length];
            stringArray = new String[(int)Option.Length][];
            checkBox = new CheckBox[(int)Option.Length];
            checkBox_checkedSave = new Boolean[(int)Option.Length];
            label1 = new Label[(int)Option.Length];
            label2 = new Label[(int)Option.Length];
            control = new Control[(int)Option.Length];
            control_valueSave = new Object[(int)Option.Length];
            // These flags start cleared so the event handlers attached below are active from the
            // first user action. No handler can fire during construction, because each one is
            // attached only after its control's initial value is set.
            checkBox_CheckedChanged_ = false;
            comboBox_SelectedIndexChanged_Disabled = false;
            pmCommandsTextBox_TextChanged_Disabled = false;
            pmCommandsTextBox_TextChanged_ = false;
            constrainForOptionAtIndex_Disabled = false;

            // The order of this table is the display order. The layout code relies on each
            // right-hand UV entry (R…) directly following its left-hand partner, and on
            // CurrentJobNumber directly following TotalNumberOfJobs, because those pairs share a
            // row.
            var PMCommandCategories =
            new[]{
                new{ i = Option.PrintQualityMode,               s = "print-quality-modes"   },
                new{ i = Option.UserDefinition,                 s = "user-definitions"      },
                new{ i = Option.DotFamily,                      s = "dot-families"          },
                new{ i = Option.DotSize,                        s = "dot-sizes"             },
                new{ i = Option.DotSizeWV,                      s = "dot-sizes-wv"          },
                new{ i = Option.NPasses,                        s = "n-passes"              },
                new{ i = Option.CarriageSpeed,                  s = "carriage-speeds"       },
                new{ i = Option.PrintDirection,                 s = "print-directions"      },
                new{ i = Option.Effect,                         s = "effects"               },
                new{ i = Option.ShuttleWidth,                   s = "shuttle-widths"        },
                new{ i = Option.SideMargin,                     s = "side-margins"          },
                new{ i = Option.StartFeed,                      s = "start-feed-range"      },
                new{ i = Option.MediaFeedAdj,                   s = "media-feed-adjustment-range"   },
                new{ i = Option.MediaThickness,                 s = "media-thickness-range" },
                new{ i = Option.MediaVacuum,                    s = "media-vacuums"         },
                new{ i = Option.MediaCuttingMethod,             s = "media-cutting-methods" },
                new{ i = Option.DryingTime,                     s = "drying-time-range"     },
                new{ i = Option.PreheaterTemp,                  s = "preheater-temps"       },
                new{ i = Option.PlatenHeaterTemp,               s = "platen-heater-temps"   },
                new{ i = Option.DryerTemp,                      s = "dryer-temps"           },
                new{ i = Option.AirHeaterTemp,                  s = "air-heater-temps"      },
                new{ i = Option.LayerPrintingMethod,            s = "layer-printing-methods" },
                new{ i = Option.LayerPrintingSpeed,             s = "layer-printing-speeds" },
                new{ i = Option.PrintCount,                     s = "print-counts"          },
                new{ i = Option.PrintCountForWhiteLayer,        s = "print-counts-for-white-layer" },
                new{ i = Option.PrintCountForVarnishLayer,      s = "print-counts-for-varnish-layer" },
                new{ i = Option.PrintCountForMetallicLayer,     s = "print-counts-for-metallic-layer" },
                new{ i = Option.PrintCountInterval,             s = "print-count-interval-range" },
                new{ i = Option.UVRadiationMethod,              s = "uv-radiation-methods"  },
                new{ i = Option.UVControl,                      s = "uv-control-group"      },
                new{ i = Option.UVControlMin,                   s = "uv-control-l1cw-range" },
                new{ i = Option.UVControlR1CW,                  s = "uv-control-r1cw-range" },
                new{ i = Option.UVControlL2CW,                  s = "uv-control-l2cw-range" },
                new{ i = Option.UVControlR2CW,                  s = "uv-control-r2cw-range" },
                new{ i = Option.UVControlL3CW,                  s = "uv-control-l3cw-range" },
                new{ i = Option.UVControlR3CW,                  s = "uv-control-r3cw-range" },
                new{ i = Option.UVControlL4CW,                  s = "uv-control-l4cw-range" },
                new{ i = Option.UVControlR4CW,                  s = "uv-control-r4cw-range" },
                new{ i = Option.UVControlL5CW,                  s = "uv-control-l5cw-range" },
                new{ i = Option.UVControlR5CW,                  s = "uv-control-r5cw-range" },
                new{ i = Option.UVControlL6CW,                  s = "uv-control-l6cw-range" },
                new{ i = Option.UVControlR6CW,                  s = "uv-control-r6cw-range" },
                new{ i = Option.UVControlL1CCW,                 s = "uv-control-l1ccw-range" },
                new{ i = Option.UVControlR1CCW,                 s = "uv-control-r1ccw-range" },
                new{ i = Option.UVControlL2CCW,                 s = "uv-control-l2ccw-range" },
                new{ i = Option.UVControlR2CCW,                 s = "uv-control-r2ccw-range" },
                new{ i = Option.UVControlL3CCW,                 s = "uv-control-l3ccw-range" },
                new{ i = Option.UVControlR3CCW,                 s = "uv-control-r3ccw-range" },
                new{ i = Option.UVControlL4CCW,                 s = "uv-control-l4ccw-range" },
                new{ i = Option.UVControlR4CCW,                 s = "uv-control-r4ccw-range" },
                new{ i = Option.UVControlL5CCW,                 s = "uv-control-l5ccw-range" },
                new{ i = Option.UVControlR5CCW,                 s = "uv-control-r5ccw-range" },
                new{ i = Option.UVControlL6CCW,                 s = "uv-control-l6ccw-range" },
                new{ i = Option.UVControlR6CCW,                 s = "uv-control-r6ccw-range" },
                new{ i = Option.NUVScans,                       s = "n-uv-scans"            },
                new{ i = Option.PrintheadHeight,                s = "printhead-heights"     },
                new{ i = Option.PrintheadSelection,             s = "printhead-selections"  },
                new{ i = Option.NozzleRowSelection,             s = "nozzle-row-selections" },
                new{ i = Option.MultiplePassLayerPrinting,      s = "multiple-pass-layer-printing" },
                new{ i = Option.TotalNumberOfJobs,              s = "total-number-of-jobs-range" },
                new{ i = Option.CurrentJobNumber,               s = "current-job-number-range" },
                new{ i = Option.TableHeightChange,              s = "table-height-change-range" },
                new{ i = Option.PrintingAreaIndication,         s = "printing-area-indication" },

                new{ i = Option.FileName,                       s = "file-name-option"},
                new{ i = Option.UserName,                       s = "user-name-option"},
            };

            // Minimum widths of the checkboxes and of the labels on the left and on the right
            int checkBoxDefaultWidth;
            // label1L_Size_Width and label1R_Size_Width track the widest left-hand and right-hand
            // UV labels. checkBox_Size_Width holds one width per column, and both columns start
            // from the same scaled minimum.
            label1L_Size_Width = checkBoxDefaultWidth = ScaleForDpi(dpiX, 72);
            label1R_Size_Width = ScaleForDpi(dpiX, 36);
            checkBox_Size_Width = new int[]{ checkBoxDefaultWidth, checkBoxDefaultWidth };
            // i1 counts options actually placed (display positions). j1 counts layout rows, so it
            // skips options that share a row with the option before them.
            int i1 = 0;
            int j1 = 0;
            foreach (var command in PMCommandCategories)
            {
                Option currentOption = command.i;
                // In dialog mode the four job and name options are skipped entirely. In the
                // menu-window mode every category is considered.
                if (this.operationMode != OperationMode.DialogBox ||            // These options are shown in the command-line window only
                    (currentOption != Option.TotalNumberOfJobs &&
                     currentOption != Option.CurrentJobNumber &&
                     currentOption != Option.FileName &&
                     currentOption != Option.UserName))
                {
                    // Each of these three tests drops an option whose value was fixed on the
                    // command line (its flag is false). The caller's value then cannot be changed
                    // in the window.
                    if (currentOption != Option.MultiplePassLayerPrinting || _multiplePassLayerPrinting == true) // Disallow when MultiplePassLayerPrinting is specified at the command-line.
                    {
                        if (currentOption != Option.LayerPrintingMethod || _layerPrintingMethod == true)            // Disallow when LayerPrintingMethod is specified at the command-line.
                        {
                            if (currentOption != Option.SideMargin || _sideMargin == true)               // Disallow when SideMargin is specified at the command-line.
                            {
                                // PrintQualityMode is offered only when it was derived from the
                                // resolution. A mode named by the caller is shown in the caption
                                // instead.
                                if (currentOption != Option.PrintQualityMode || _printQualityMode == true)
                                {
                                    String s1;
                                    // s1 is the query that lists an option's values. The title,
                                    // long form and description queries below add flags to this
                                    // same string, so every form is asked about identical
                                    // settings.
                                    switch (currentOption)
                                    {
                                        default:
                                            s1 = String.Format(
                                                "{0} --application=\"{1}\" --printer-model=\"{2}\" --ink-set=\"{3}\" --color-mode=\"{4}\" --print-quality-mode=\"{5}\" --n-bits-per-dot={6}",
                                                 command.s, application, printerModel, inkSet, colorMode, printQualityMode, nBitsPerDot);
                                            break;
                                        case Option.LayerPrintingSpeed:
                                        case Option.PrintCountForWhiteLayer:
                                        case Option.PrintCountForVarnishLayer:
                                        case Option.PrintCountForMetallicLayer:
                                            // When the layer printing method came from the command
                                            // line (flag false), these layer-related lists are
                                            // narrowed by that method.
                                            if (_layerPrintingMethod == true)
                                                s1 = String.Format(
                                                    "{0} --application=\"{1}\" --printer-model=\"{2}\" --ink-set=\"{3}\" --color-mode=\"{4}\" --print-quality-mode=\"{5}\" --n-bits-per-dot={6}",
                                                     command.s, application, printerModel, inkSet, colorMode, printQualityMode, nBitsPerDot);
                                            else
                                                s1 = String.Format(
                                                        "{0} --application=\"{1}\" --printer-model=\"{2}\" --ink-set=\"{3}\" --color-mode=\"{4}\" --print-quality-mode=\"{5}\" --n-bits-per-dot={6} --layer-printing-method=\"{7}\"",
                                                        command.s, application, printerModel, inkSet, colorMode, printQualityMode, nBitsPerDot, this.layerPrintingMethod);
                                            break;
                                        // Carriage speeds depend on the dot family and pass count
                                        // read earlier, so those current values are added to the
                                        // query.
                                        case Option.CarriageSpeed:
                                            s1 = String.Format(
                                                    "{0} --application=\"{1}\" --printer-model=\"{2}\" --ink-set=\"{3}\" --color-mode=\"{4}\" --print-quality-mode=\"{5}\" --n-bits-per-dot={6} --dot-family=\"{7}\" --n-passes={8}",
                                                    command.s, application, printerModel, inkSet, colorMode, printQualityMode, nBitsPerDot, dotFamily, nPasses);
                                            break;
                                        case Option.DotSizeWV:
                                            s1 = String.Format(
                                                    "{0} --application=\"{1}\" --printer-model=\"{2}\" --ink-set=\"{3}\" --color-mode=\"{4}\" --print-quality-mode=\"{5}\" --n-bits-per-dot={6} --dot-size={7}",
                                                    command.s, application, printerModel, inkSet, colorMode, printQualityMode, nBitsPerDot, dotSize);
                                            break;
                                        case Option.PrintQualityMode:
                                            // The mode list is filtered by the resolution pair
                                            // instead of by a mode, matching how the mode was
                                            // derived above.
                                            s1 = String.Format(                                                 // This commands needs printer-model and resolutions
                                                "{0} --application=\"{1}\" --printer-model=\"{2}\" --ink-set=\"{3}\" --color-mode=\"{4}\" --print-resolution-cr={5} --print-resolution-pf={6} --n-bits-per-dot={7}",
                                                command.s, application, printerModel, inkSet, colorMode, printResolutionCR, printResolutionPF, nBitsPerDot);
                                            break;
                                    }
                                    // An empty title means the option does not apply to this
                                    // combination. SetOption is given null and no controls or
                                    // display position are created for it.
                                    String optionTitle = PMCommands.GetString(String.Format("{0} --language=\"{1}\" --title", s1, this.language));
                                    if (String.IsNullOrEmpty(optionTitle))
                                    {
                                        SetOption(currentOption, null);
                                    }
                                    else
                                    {
                                        // The short form gives the values used for matching and
                                        // parsing, and the long, localised form gives the text
                                        // shown to the user.
                                        String[] srs0 = PMCommands.GetStringArray(s1);                                 // Short form
                                        String[] srl0 = PMCommands.GetStringArray(s1 + String.Format(" --language=\"{0}\" --long", this.language));// Long form
                                        // n0 is the number of values present in both forms. It is
                                        // the shorter of the two lengths, and 0 if either query
                                        // gave null, so indexing srs0[k] and srl0[k] below stays
                                        // within both arrays.
                                        int n0;                                                           // Number of options available in both forms
                                        if (srs0 != null && srl0 != null)
                                        {
                                            n0 = srl0.Length;
                                            if (n0 > srs0.Length)
                                                n0 = srs0.Length;
                                        }
                                        else
                                            n0 = 0;
                                        // In dialog mode a MultiplePassLayerPrinting option with
                                        // no values is dropped without taking a display position.
                                        // In the other mode it is kept, and it becomes a plain
                                        // checkbox below.
                                        if (this.operationMode != OperationMode.DialogBox ||
                                            currentOption != Option.MultiplePassLayerPrinting || n0 > 0)
                                        {
                                            // The option takes display position i1 here. Its
                                            // controls start as null and are filled in only by the
                                            // branch that applies to it.
                                            option[i1] = currentOption;
                                            stringArray[i1] = srs0;
                                            checkBox[i1] = null;
                                            label1[i1] = null;
                                            label2[i1] = null;
                                            control[i1] = null;
                                            control_valueSave[i1] = null;

                                            String valueFromPM = GetOption(currentOption);              // Find out if this option is already specified
                                            // Every option adds a layout row except the right-hand
                                            // UV entries and CurrentJobNumber, which share the row
                                            // of the entry before them. For example, the pair L1CW
                                            // and R1CW adds one row.
                                            switch (currentOption)
                                            {
                                            default:
                                                j1++;
                                                break;
                                            case Option.UVControlR1CW:
                                            case Option.UVControlR2CW:
                                            case Option.UVControlR3CW:
                                            case Option.UVControlR4CW:
                                            case Option.UVControlR5CW:
                                            case Option.UVControlR6CW:

                                            case Option.UVControlR1CCW:
                                            case Option.UVControlR2CCW:
                                            case Option.UVControlR3CCW:
                                            case Option.UVControlR4CCW:
                                            case Option.UVControlR5CCW:
                                            case Option.UVControlR6CCW:
                                            case Option.CurrentJobNumber:
                                                break;
                                            }
                                            // UV range entries, CurrentJobNumber, and
                                            // TotalNumberOfJobs when it directly follows a
                                            // checkbox-only MultiplePassLayerPrinting get a plain
                                            // label instead of a checkbox. A checkbox elsewhere
                                            // then enables or disables them.
                                            if (currentOption == Option.UVControlMin ||
                                                currentOption == Option.UVControlR1CW || currentOption == Option.UVControlL2CW || currentOption == Option.UVControlR2CW || currentOption == Option.UVControlL3CW || currentOption == Option.UVControlR3CW ||
                                                currentOption == Option.UVControlL4CW || currentOption == Option.UVControlR4CW || currentOption == Option.UVControlL5CW || currentOption == Option.UVControlR5CW || currentOption == Option.UVControlL6CW || currentOption == Option.UVControlR6CW ||
                                                currentOption == Option.UVControlL1CCW || currentOption == Option.UVControlR1CCW || currentOption == Option.UVControlL2CCW || currentOption == Option.UVControlR2CCW || currentOption == Option.UVControlL3CCW || currentOption == Option.UVControlR3CCW ||
                                                currentOption == Option.UVControlL4CCW || currentOption == Option.UVControlR4CCW || currentOption == Option.UVControlL5CCW || currentOption == Option.UVControlR5CCW || currentOption == Option.UVControlL6CCW || currentOption == Option.UVControlR6CCW ||
                                                (currentOption == Option.TotalNumberOfJobs && i1 > 0 && this.option[i1 - 1] == Option.MultiplePassLayerPrinting && control[i1 - 1] == null) ||
                                                currentOption == Option.CurrentJobNumber)
                                            {
                                                Label label;
                                                label1[i1] = label = new Label();
                                                label.AutoSize = false;
                                                label.Name = String.Format("label1[{0}]", i1);
                                                label.TabIndex = tabIndex++;
                                                label.Tag = i1;
                                                label.Text = optionTitle;
                                                // Left alignment applies at the fixed baseline DPI.
                                                if (dpiX == 96)
                                                {
                                                    label.TextAlign = ContentAlignment.TopLeft;
                                                }
                                                else
                                                {
                                                    label.TextAlign = ContentAlignment.TopRight;
                                                }
                                                // The label's preferred width widens the left-hand
                                                // or right-hand label column, depending on which
                                                // side of its pair the UV entry sits.
                                                // CurrentJobNumber and TotalNumberOfJobs labels
                                                // widen neither.
                                                int size_width = label.PreferredWidth;

                                                switch (currentOption)
                                                {
                                                case Option.UVControlMin:
                                                case Option.UVControlL2CW: case Option.UVControlL3CW: case Option.UVControlL4CW: case Option.UVControlL5CW: case Option.UVControlL6CW:
                                                case Option.UVControlL1CCW: case Option.UVControlL2CCW: case Option.UVControlL3CCW: case Option.UVControlL4CCW: case Option.UVControlL5CCW: case Option.UVControlL6CCW:
                                                    if (label1L_Size_Width < size_width) label1L_Size_Width = size_width;
                                                    break;
                                                case Option.UVControlR1CW: case Option.UVControlR2CW: case Option.UVControlR3CW: case Option.UVControlR4CW: case Option.UVControlR5CW: case Option.UVControlR6CW:
                                                case Option.UVControlR1CCW: case Option.UVControlR2CCW: case Option.UVControlR3CCW: case Option.UVControlR4CCW: case Option.UVControlR5CCW: case Option.UVControlR6CCW:
                                                    if (label1R_Size_Width < size_width) label1R_Size_Width = size_width;
                                                    break;
                                                }
                                            }
                                            else
                                            {               // Create and add checkbox with description for this command-line option
                                                // Every other option gets an auto-sized checkbox
                                                // titled with the localised option name. Ticking it
                                                // is how the user switches the option on.
                                                CheckBox cb;
                                                checkBox[i1] = cb = new CheckBox();
                                                cb.AutoSize = true;
                                                cb.Name = String.Format("checkBox[{0}]", i1);
                                                cb.TabIndex = tabIndex++;
                                                cb.Tag = i1;
                                                cb.Text = optionTitle;
                                                cb.UseVisualStyleBackColor = true;
                                                // TotalNumberOfJobs is left out of the first
                                                // column's width tracking, while every other
                                                // checkbox title may raise it.
                                                if (currentOption != Option.TotalNumberOfJobs)
                                                {   int preferredWidth = cb.PreferredSize.Width;
                                                    if (checkBox_Size_Width[0] < preferredWidth)
                                                        checkBox_Size_Width[0] = preferredWidth;
                                                }
                                                if (checkBox[i1] != null)
                                                {
                                                    // The localised description is requested with line
                                                    // breaks removed, so wrapping is controlled by the
                                                    // tooltip's maximum width. The tooltip is attached
                                                    // only when a description exists.
                                                    String s2 = PMCommands.GetString(String.Format("{0} --language=\"{1}\" --description --remove-line-breaks", s1, this.language));
                                                    if (!String.IsNullOrEmpty(s2))
                                                      toolTip.SetToolTip(checkBox[i1], s2);
                                                }
                                            }
                                            // A short form of exactly three entries with "..." in
                                            // the middle is read as a numeric range, minimum ...
                                            // maximum, and shown as a NumericUpDown.
                                            if (n0 == 3 && string.Compare(srs0[1], "...", true) == 0)
                                            {                   // Numeric options, enable a NumericUpDown 'updown'
                                                // The number of decimal places is the count of
                                                // digits after the first '.' in the minimum. For
                                                // example, "0.25" gives 2, "1.5" gives 1 and "10"
                                                // gives 0.
                                                int i4 = (srs0[0].Split('.').Length > 1) ? (srs0[0].Split('.')[1]).Length : 0; // 'i4' number of decimal places
                                                NumericUpDown numericUpDown;
                                                control[i1] = numericUpDown = new NumericUpDown();
                                                ((System.ComponentModel.ISupportInitialize)numericUpDown).BeginInit();
                                                numericUpDown.Name = String.Format("numericUpDown[{0}]", i1);
                                                numericUpDown.TabIndex = tabIndex++;
                                                numericUpDown.Tag = i1;
                                                // decimal.Parse uses the current culture. With a '.'
                                                // separator the short form parses as is, and with
                                                // ',' its dots are swapped first. Any other culture
                                                // parses the long form, which is assumed to be
                                                // written in that culture's notation.
                                                if (Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator.Equals("."))
                                                {
                                                    numericUpDown.Maximum = decimal.Parse(srs0[2]);
                                                    numericUpDown.Minimum = decimal.Parse(srs0[0]);
                                                }
                                                else if (Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator.Equals(","))
                                                {
                                                    numericUpDown.Maximum = decimal.Parse(srs0[2].Replace(".", ","));
                                                    numericUpDown.Minimum = decimal.Parse(srs0[0].Replace(".", ","));
                                                }
                                                else
                                                {
                                                    numericUpDown.Maximum = decimal.Parse(srl0[2]);
                                                    numericUpDown.Minimum = decimal.Parse(srl0[0]);
                                                }
                                                numericUpDown.DecimalPlaces = i4;
                                                // The step is one unit of the last shown decimal
                                                // place for 0 or 1 decimals, and 0.01 for two or
                                                // more. For example, 0 places gives steps of 1 and 3
                                                // places gives steps of 0.01.
                                                switch (i4)
                                                {
                                                    case 1:     numericUpDown.Increment = (Decimal)( 0.1  );    break;
                                                    case 0:     numericUpDown.Increment = (Decimal)( 1.0  );    break;
                                                    default:    numericUpDown.Increment = (Decimal)( 0.01 );    break;
                                                }
                                                numericUpDown.ThousandsSeparator = false;
                                                // The up-down's inner TextBox gets the input method
                                                // turned off, so digits are typed directly. The loop
                                                // stops at the first TextBox found.
                                                foreach (Control control1 in numericUpDown.Controls)
                                                {
                                                    if (control1 is TextBox)
                                                    {
                                                        (control1 as TextBox).ImeMode = ImeMode.Disable;
                                                        break;
                                                    }
                                                }
                                                // Ordinary numeric options get a units label showing
                                                // the range, such as "(0 ... 100)", with the
                                                // separator adapted to the culture. For Dutch with a
                                                // comma culture the long form is shown unchanged.
                                                Label label = null;             // Units label
                                                switch (currentOption)
                                                {
                                                default:
                                                    label2[i1] = label = new Label();
                                                    label.AutoSize = false;
                                                    label.Name = String.Format("label2[{0}]", i1);
                                                    label.TabIndex = tabIndex++;
                                                    label.Tag = i1;
                                                    if ((Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator.Equals(",")) && this.language.Equals("Dutch"))
                                                        label.Text = String.Format("({0} {1} {2})", srl0[0], srl0[1], srl0[2]);
                                                    else if ((Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator.Equals(",")))
                                                        label.Text = String.Format("({0} {1} {2})", srl0[0].Replace(".", ","), srl0[1], srl0[2].Replace(".", ","));
                                                    else
                                                        label.Text = String.Format("({0} {1} {2})", srs0[0], srs0[1], srs0[2]);
                                                    break;
                                                case Option.UVControlR1CW: case Option.UVControlR2CW: case Option.UVControlR3CW:
                                                case Option.UVControlR4CW: case Option.UVControlR5CW: case Option.UVControlR6CW:

                                                case Option.UVControlR1CCW: case Option.UVControlR2CCW: case Option.UVControlR3CCW:
                                                case Option.UVControlR4CCW: case Option.UVControlR5CCW: case Option.UVControlR6CCW:
                                                case Option.CurrentJobNumber:
                                                    // For the right-hand entry of a pair the units label
                                                    // created for the left-hand entry is moved here.
                                                    // Each pair then shows one range label after its
                                                    // second field, and the left entry keeps none.
                                                    if (i1 > 0)
                                                    {            // Move the units label of the previous option to this one
                                                        label2[i1] = label = label2[i1 - 1];
                                                        label2[i1 - 1] = null;
                                                    }
                                                    break;
                                                }
                                                // A value already present in the settings is
                                                // normalised to the culture's decimal separator
                                                // before parsing. For example, "1.5" becomes "1,5"
                                                // under a comma culture, so decimal.Parse reads one
                                                // and a half.
                                                if (!String.IsNullOrEmpty(valueFromPM))
                                                {
                                                    if (Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator.Equals(","))
                                                         valueFromPM = valueFromPM.Replace(".", ",");
                                                    else valueFromPM = valueFromPM.Replace(",", ".");
                                                    decimal decimal1 = decimal.Parse(valueFromPM);
                                                    // An in-range value is shown and the field, its
                                                    // labels and its checkbox are switched on.
                                                    if (decimal1 >= numericUpDown.Minimum && decimal1 <= numericUpDown.Maximum)
                                                    {
                                                        numericUpDown.Value = decimal1;
                                                        numericUpDown.Enabled = true;
                                                        if (label != null)
                                                        {
                                                            label.Enabled = true;
                                                        }
                                                        if (label1[i1] != null)
                                                        {
                                                            label1[i1].Enabled = true;
                                                        }
                                                        if (checkBox[i1] != null)
                                                        {
                                                            checkBox[i1].Checked = true;
                                                        }
                                                        // If the control's own text form of the value
                                                        // differs from the normalised input, that form is
                                                        // stored back through SetOption.
                                                        String valueText = numericUpDown.Value.ToString();
                                                        if (!valueText.Equals(valueFromPM))
                                                            SetOption(currentOption, valueText);
                                                    }
                                                    else
                                                    {
                                                        // An out-of-range value is dropped: the setting is
                                                        // cleared, the saved value becomes empty, and the
                                                        // block below shows the field empty and disabled.
                                                        valueFromPM = "";
                                                        SetOption(currentOption, "");
                                                        control_valueSave[i1] = "";
                                                    }
                                                }
                                                // Without a value the field is blanked and disabled,
                                                // and its labels and checkbox follow, so the option
                                                // stays off until the user ticks it.
                                                if (String.IsNullOrEmpty(valueFromPM))
                                                {
                                                    numericUpDown.Text = "";
                                                    numericUpDown.Enabled = false;
                                                    if (label != null)
                                                    {
                                                        label.Enabled = false;
                                                    }
                                                    if (label1[i1] != null)
                                                    {
                                                        label1[i1].Enabled = false;
                                                    }
                                                    if (checkBox[i1] != null)
                                                    {
                                                        checkBox[i1].Checked = false;
                                                    }
                                                }
                                                // The handlers are attached only after the initial
                                                // value and enabled state are set, so initialisation
                                                // does not trigger them.
                                                numericUpDown.KeyDown += new KeyEventHandler(numericUpDown_KeyDown);
                                                numericUpDown.KeyPress += new KeyPressEventHandler(numericUpDown_KeyPress);
                                                numericUpDown.Leave += new EventHandler(numericUpDown_Leave);
                                                numericUpDown.ValueChanged += new EventHandler(numericUpDown_ValueChanged);
                                                ((System.ComponentModel.ISupportInitialize)numericUpDown).EndInit();
                                                // If the field is disabled but still shows text
                                                // after EndInit, the text is cleared so a disabled
                                                // field appears blank.
                                                if (!numericUpDown.Enabled && numericUpDown.Text.Length > 0)
                                                {
                                                    numericUpDown.Text = "";
                                                }
                                            }
                                            else if (currentOption == Option.FileName || currentOption == Option.UserName)
                                            {
                                                // FileName and UserName take free text. The checkbox
                                                // is ticked and the box enabled only when a value is
                                                // already present, and TextChanged is wired after
                                                // the initial text is set.
                                                TextBox textBox;
                                                control[i1] = textBox = new TextBox();

                                                textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
                                                textBox.Name = String.Format("textBox[{0}]", i1);
                                                textBox.TabIndex = tabIndex++;
                                                textBox.Tag = i1;
                                                if (!String.IsNullOrEmpty(valueFromPM))
                                                {
                                                    textBox.Text = valueFromPM;
                                                    textBox.Enabled = true;
                                                    checkBox[i1].Checked = true;
                                                }
                                                else
                                                {
                                                    textBox.Text = "";
                                                    textBox.Enabled = false;
                                                    checkBox[i1].Checked = false;
                                                }
                                                textBox.TextChanged += new EventHandler(textBox_TextChanged);
                                            }
                                            else        // Other commands
                                            {
                                                // UV control and MultiplePassLayerPrinting without
                                                // values are on/off switches. The checkbox alone
                                                // carries the state and is ticked when the current
                                                // value is "On", ignoring case.
                                                if ((n0 == 0 &&
                                                        (currentOption == Option.UVControl || currentOption == Option.MultiplePassLayerPrinting)))
                                                {
                                                    if (checkBox[i1] != null)
                                                    {
                                                        checkBox[i1].Checked = (String.Compare(valueFromPM, "On", true) == 0);
                                                    }
                                                }
                                                else if (n0 >= 0)
                                                {
                                                    // Options with a value list get a read-only
                                                    // drop-down showing the long, localised forms. An
                                                    // existing value is looked up among the short forms,
                                                    // and i5 stays -1 when there is no match.
                                                    ComboBox comboBox;
                                                    control[i1] = comboBox = new ComboBox();
                                                    comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
                                                    comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                                                    comboBox.FormattingEnabled = true;
                                                    comboBox.Name = String.Format("comboBox[{0}]", i1);
                                                    comboBox.TabIndex = tabIndex++;
                                                    comboBox.Tag = i1;
                                                    comboBox.Items.Clear();
                                                    int i5 = -1;
                                                    if (n0 > 0)
                                                    {
                                                        comboBox.Items.AddRange(srl0);
                                                        // The drop-down list is widened to the widest
                                                        // long-form item, measured in the combo's font and
                                                        // rounded up. It never shrinks below its default
                                                        // width.
                                                        using (Graphics graphics = comboBox.CreateGraphics())   // Widen the drop-down for the longest item
                                                        {
                                                            float maxWidth = 0;
                                                            foreach (var item in comboBox.Items)
                                                            {
                                                                SizeF size = graphics.MeasureString(item.ToString(), comboBox.Font);
                                                                maxWidth = Math.Max(maxWidth, size.Width);
                                                            }
                                                            int dropDownWidth = (int)Math.Ceiling(maxWidth);
                                                            if (comboBox.DropDownWidth < dropDownWidth)
                                                                comboBox.DropDownWidth = dropDownWidth;
                                                        }
                                                        // Matching ignores case and stops at the first hit.
                                                        // For example, "high" matches "HIGH" at index k, and
                                                        // that k is selected, because the short and long
                                                        // forms share positions.
                                                        if (String.IsNullOrEmpty(valueFromPM) == false)
                                                        {
                                                            for (int k = 0; k < n0; k++)
                                                            {
                                                                if (string.Compare(valueFromPM, srs0[k], true) == 0)
                                                                {
                                                                    i5 = k;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // When the current quality mode is found it is
                                                    // selected and its checkbox is forced on and
                                                    // disabled, so the mode can be changed, when more
                                                    // than one exists, but never switched off. Without a
                                                    // match the combo is left as created.
                                                    if (currentOption == Option.PrintQualityMode)                  // Print Quality
                                                    {
                                                        if ((n0 == 1 && i5 == 0) || i5 >= 0)
                                                        {
                                                            control_valueSave[i1] = i5;
                                                            comboBox.SelectedIndex = i5;
                                                            comboBox.Enabled = (n0 > 1);            // Allow choosing print quality mode
                                                            checkBox[i1].Enabled = false;           // Disallow disabling the print quality mode
                                                            checkBox[i1].Checked = true;
                                                        }
                                                    }
                                                    else if (n0 == 1)                               // Only one option
                                                    {
                                                        // With a single possible value there is nothing to
                                                        // choose: the one value is shown, the checkbox is
                                                        // unticked and locked, and the setting is cleared so
                                                        // no command is written for it.
                                                        control_valueSave[i1] = 0;
                                                        comboBox.SelectedIndex = 0;
                                                        comboBox.Enabled = false;               // Disallow changing the value
                                                        checkBox[i1].Enabled = false;           // Disallow enabling the command
                                                        checkBox[i1].Checked = false;
                                                        SetOption(currentOption, "");
                                                    }
                                                    else if (i5 >= 0)
                                                    {
                                                        // A matched value is selected and ticked, and
                                                        // control_valueSave keeps its index as the value
                                                        // last applied.
                                                        control_valueSave[i1] = i5;
                                                        comboBox.SelectedIndex = i5;
                                                        comboBox.Enabled = (n0 > 1);
                                                        checkBox[i1].Checked = true;
                                                    }
                                                    else
                                                    {
                                                        // With no current value nothing is selected and the
                                                        // combo is disabled. The checkbox is enabled only
                                                        // when there are values to pick, and the setting is
                                                        // cleared.
                                                        control_valueSave[i1] = 0;
                                                        comboBox.SelectedIndex = -1;
                                                        comboBox.Enabled = false;
                                                        checkBox[i1].Enabled = (n0 > 0);
                                                        checkBox[i1].Checked = false;
                                                        SetOption(currentOption, "");
                                                    }
                                                    comboBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
                                                }
                                            }
                                            // Any checkbox created for this position gets its
                                            // handler only now, after its initial Checked state,
                                            // so that state does not reach the handler.
                                            if (checkBox[i1] != null)
                                            {
                                                checkBox[i1].CheckedChanged += new System.EventHandler(checkBox_CheckedChanged);
                                            }
                                            i1++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            int optionCount;
            // nOptions fixes how many entries of the parallel arrays are valid, from index 0 up to
            // nOptions - 1.
            nOptions = optionCount = i1;
            // Constraints are applied only once every option has its controls, so each call can
            // see the full table and nOptions.
            for (i1 = 0; i1 < optionCount; i1++)
                ConstrainForOptionAtIndex(i1);
            // The command text box is refreshed from the settings that the constraints may have
            // changed.
            if (this.operationMode != OperationMode.DialogBox)                  // Command-line window only
                UpdatePMCommandsTextBox();

            // Sixteen or more layout rows switch to two columns. The rows are split evenly,
            // rounding up, so for example j1 = 17 gives 9 rows.
            if (j1 >= 16)
            {
                nColumns = 2;
                nRows = (j1 + 1) / 2;                                           // Ceil(j1 /2);
                // If a UV control entry exists, the second column starts at it. The rows are
                // increased so it fits, counted as j1 minus its index. For example, j1 = 20 with
                // UV control at index 8 raises nRows from 10 to 12.
                i1 = 0;
                while (i1 < optionCount && option[i1] != Option.UVControl) i1++;
                if (i1 < optionCount)    // increase the number of rows
                    if (nRows < j1 - i1)
                        nRows = j1 - i1;
                contentWidth = contentWidthTwoColumns;
            }
            else
            {
                nColumns = 1;
                nRows = j1;
            }
            // The height is one spaceHeight per row plus the fixed parts above or below. For
            // example, in dialog mode, with unscaled values 23, 48 and 28 and 10 rows, this is 23
            // + 48 + 280 = 351.
            int clientHeight;
            if (this.operationMode == OperationMode.DialogBox)
                clientHeight = okButtonHeight + ScaleForDpi(dpiY, 48) + spaceHeight * nRows;
            else
                clientHeight = (pmCommandsTextBox.Location.Y + pmCommandsTextBox.Size.Height + ScaleForDpi(dpiY, 16)) + (spaceHeight * nRows);

            {   // Width of the checkboxes in each column
                // Each pass of the outer loop fills one column: it starts at the base width and
                // walks rows until nRows is reached or, in two-column mode, until the first column
                // meets the UV control entry.
                int checkBoxMaxWidth = ScaleForDpi(dpiX, checkBoxContentWidth);
                int column = 0;
                i1 = 0;
                while (i1 < optionCount)
                {
                    int columnWidth = ScaleForDpi(dpiX, 72);
                    for (int row = 0; i1 < optionCount && row < nRows &&
                         (nColumns < 2 || column != 0 || this.option[i1] != Option.UVControl); i1++)
                    {
                        Option rowOption = this.option[i1];
                        switch (rowOption)
                        {
                        case Option.UVControlR1CW:
                        case Option.UVControlR2CW:
                        case Option.UVControlR3CW:
                        case Option.UVControlR4CW:
                        case Option.UVControlR5CW:
                        case Option.UVControlR6CW:

                        case Option.UVControlR1CCW:
                        case Option.UVControlR2CCW:
                        case Option.UVControlR3CCW:
                        case Option.UVControlR4CCW:
                        case Option.UVControlR5CCW:
                        case Option.UVControlR6CCW:
                        case Option.CurrentJobNumber:
                            continue;                                           // Shares the row of the previous option
                        // These entries have labels instead of checkboxes, so they take a row but
                        // do not affect the checkbox column width.
                        case Option.UVControlMin:       case Option.UVControlL2CW:      case Option.UVControlL3CW:
                        case Option.UVControlL4CW:      case Option.UVControlL5CW:      case Option.UVControlL6CW:

                        case Option.UVControlL1CCW:     case Option.UVControlL2CCW:     case Option.UVControlL3CCW:
                        case Option.UVControlL4CCW:     case Option.UVControlL5CCW:     case Option.UVControlL6CCW:

                        case Option.TotalNumberOfJobs:
                            break;
                        // A checkbox widens its column only if it is not wider than the scaled
                        // maximum. For example, with widths 150 and 210 and a maximum of 180, the
                        // column becomes 150.
                        default:
                            int width = checkBox[i1].PreferredSize.Width;
                            if (width <= checkBoxMaxWidth && columnWidth < width)
                            {
                                columnWidth = width;
                            }
                            break;
                        }
                        row++;
                    }
                    // One width is stored per column. checkBox_Size_Width was created with two
                    // entries, so the outer loop relies on the options fitting into at most two
                    // columns.
                    checkBox_Size_Width[column] = columnWidth;
                    column++;
                }
            }

            // Two-column layouts get separators: a vertical bar between the columns, plus a
            // horizontal one in dialog mode, or a widened separator and text box in the menu
            // window.
            if (nColumns > 1)
            {
                if (this.operationMode == OperationMode.DialogBox)
                {
                    separatorPictureBoxH = new PictureBox();
                    ((System.ComponentModel.ISupportInitialize)separatorPictureBoxH).BeginInit();
                    separatorPictureBoxH.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom));
                    separatorPictureBoxH.BackColor = SystemColors.ControlLight;
                    separatorPictureBoxH.Name = "separatorPictureBoxH";
                    separatorPictureBoxH.TabIndex = tabIndex++;
                    separatorPictureBoxH.TabStop = false;
                    ((System.ComponentModel.ISupportInitialize)separatorPictureBoxH).EndInit();
                    if (separatorLabel != null)
                    {
                        separatorLabel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right));
                        separatorLabel.AutoSize = false;
                        separatorLabel.BorderStyle = BorderStyle.Fixed3D;
                        separatorLabel.Enabled = false;
                        // The horizontal separator is placed below the last row, just above the
                        // buttons, and spans both columns.
                        separatorLabel.Location = new Point(separatorPBH_Left, (spaceHeight*nRows) + ScaleForDpi(dpiY, 24));
                        separatorLabel.Name = "separatorLabel";
                        separatorLabel.Size = new Size(contentWidth, separatorPB_Height);
                        separatorLabel.TabIndex = tabIndex++;
                        separatorLabel.Text = "";
                    }
                }
                else
                {
                    // In the menu window, the separator and command text box are stretched to the
                    // two-column width, keeping the same inset on both sides.
                    separatorLabel.Width = contentWidth;
                    pmCommandsTextBox.Width = contentWidth - textBox_Left * 2;           // contentWidth - 24 if dpiX==96
                }
                //
                //  Vertical separator
                //
                separatorPictureBox = new PictureBox();
                ((System.ComponentModel.ISupportInitialize)separatorPictureBox).BeginInit();
                separatorPictureBox.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom));
                separatorPictureBox.BackColor = SystemColors.ControlLight;
                separatorPictureBox.Name = "separatorPictureBox";
                separatorPictureBox.TabIndex = tabIndex++;
                separatorPictureBox.TabStop = false;
                ((System.ComponentModel.ISupportInitialize)separatorPictureBox).EndInit();
            }

            // At 96 DPI the form uses font-based automatic scaling with the usual designer
            // dimensions for the default font. If the system font or DPI differs, Windows Forms
            // rescales the form, and that rescaling is detected at the end of the constructor.
            if (dpiX == 96)
            {
                AutoScaleDimensions = new SizeF(6F, 13F);
                AutoScaleMode = AutoScaleMode.Font;
            }
            else
            {
                AutoScaleMode = AutoScaleMode.None;
            }
            if (this.operationMode == OperationMode.DialogBox)
            {
                // Both buttons are placed from the right edge. For example, with unscaled width
                // 450 and 80-wide buttons, Cancel sits at 358 and OK at 272, leaving a 6-pixel gap
                // between them.
                okButton.Location = new System.Drawing.Point(contentWidth - cancelButtonWidth - okButtonWidth - ScaleForDpi(dpiX, 18), clientHeight - okButtonHeight - ScaleForDpi(dpiY, 12));
                cancelButton.Location = new System.Drawing.Point(contentWidth - cancelButtonWidth - ScaleForDpi(dpiX, 12), clientHeight - cancelButtonHeight - ScaleForDpi(dpiY, 12));
                this.HelpButton = false;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.ShowIcon = false;
                this.ShowInTaskbar = true;
            }

            // The client size is set to the computed layout. The minimum size then takes the
            // resulting outer size, and the maximum keeps that height, so the window can only be
            // widened.
            this.ClientSize = new System.Drawing.Size(contentWidth, clientHeight);
            MinimumSize = Size;
            this.MaximumSize = new Size(10000, Size.Height);

            // The vertical separator is added before the option controls.
            if (nColumns > 1 && separatorPictureBox != null)
            {
                this.Controls.Add(separatorPictureBox);
            }
            // The options are added from last to first. For each position, only the controls it
            // has are added, in the order units label, value control, title label, checkbox.
            i1 = optionCount;
            while (i1 > 0)
            {
                i1--;
                if (label2[i1] != null)
                {
                    this.Controls.Add(label2[i1]);
                }
                if (control[i1] != null)
                {
                    this.Controls.Add(control[i1]);
                }
                if (label1[i1] != null)
                {
                    this.Controls.Add(label1[i1]);
                }
                if (this.checkBox[i1] != null)
                {
                    this.Controls.Add(this.checkBox[i1]);
                }
            }
            // Mode-specific controls are added after the options. The menu window also registers
            // its strip as the form's main menu so menu shortcuts reach it.
            if (this.operationMode == OperationMode.DialogBox)
            {
                if (this.separatorPictureBoxH != null)
                {
                    this.Controls.Add(this.separatorPictureBoxH);
                }
                if (this.separatorLabel != null)
                {
                    this.Controls.Add(this.separatorLabel);
                }
                this.Controls.Add(this.cancelButton);
                this.Controls.Add(this.okButton);
            }
            else
            {
                this.Controls.Add(this.pmCommandsTextBox);
                this.Controls.Add(this.separatorLabel);
                this.Controls.Add(this.mainMenuStrip);
                this.MainMenuStrip = this.mainMenuStrip;
            }

            // The window icon is loaded from the Resources type's resources, and the form opens
            // centred on screen.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Resources));
            Icon                    = (Icon)resources.GetObject("PMCommandToolForm.Icon");
            this.Name               = "PMCommandToolForm";
            this.StartPosition      = System.Windows.Forms.FormStartPosition.CenterScreen;

            // The localised quality-mode name appears in the caption only when the mode was named,
            // not derived from the resolution. In the derived case the resolution alone identifies
            // it.
            String pmQualityString = String.IsNullOrEmpty(printQualityMode) ? "" :
                                    (_printQualityMode == true) ? "" :
                                        PMCommands.GetString(String.Format("print-quality-modes --application=\"{0}\" --printer-model=\"{1}\" --print-quality-mode=\"{2}\" --language=\"{3}\"",
                                            application, printerModel, printQualityMode, language));

            if (this.operationMode == OperationMode.DialogBox)      // Dialog Box
            {
                // An empty title falls back to a fixed English text, which is passed through the
                // localisation lookup like any other title.
                if (String.IsNullOrEmpty(title))
                {
                    title = "Printer Options";
                }
                // For a derived mode the caption shows model, colour mode and resolution, for
                // example "Printer Options - <model>, KCMY, 720 x 720". The ink set is added in
                // parentheses only when it differs from the colour mode and sts is false.
                if (_printQualityMode==true)
                {
                    if (!String.IsNullOrEmpty(title)) {
                        if (String.Equals(this.colorMode,this.inkSet) || sts)
                        { this.Text = String.Format("{0} - {1}, {2}, {3} x {4}",
                            Resources.GetLocalizedString(title), PrinterModelFullName, this.colorMode, printResolutionCR, printResolutionPF);
                        }
                        else
                        { this.Text = String.Format("{0} - {1}, {2} ({3}), {4} x {5}",
                            Resources.GetLocalizedString(title), PrinterModelFullName, this.colorMode, this.inkSet, printResolutionCR, printResolutionPF);
                        }
                    }
                    else if (String.Equals(this.colorMode,this.inkSet) || sts) {
                        { this.Text = String.Format("{0}, {1}, {2} x {3}",
                            PrinterModelFullName, this.colorMode, printResolutionCR, printResolutionPF);
                        }
                    }
                    else
                    { this.Text = String.Format("{0}, {1} ({2}), {3} x {4}",
                        PrinterModelFullName, this.colorMode, this.inkSet, printResolutionCR, printResolutionPF);
                    }
                }
                else if (!String.IsNullOrEmpty(title)) {
                    // For a named mode the localised mode name comes before the resolution, which
                    // is shown in parentheses, for example "<title> - <model>, KCMY, <mode> (720 x
                    // 720)".
                    if (String.Equals(this.colorMode,this.inkSet) || sts)
                    { this.Text = String.Format("{0} - {1}, {2}, {3} ({4} x {5})",
                        Resources.GetLocalizedString(title), PrinterModelFullName, this.colorMode, pmQualityString, printResolutionCR, printResolutionPF);
                    }
                    else
                    { this.Text = String.Format("{0} - {1}, {2} ({3}), {4} ({5} x {6})",
                        Resources.GetLocalizedString(title), PrinterModelFullName, this.colorMode, this.inkSet, pmQualityString, printResolutionCR, printResolutionPF);
                    }
                }
                else if (String.Equals(this.colorMode,this.inkSet) == true || sts)
                {
                    { this.Text = String.Format("{0}, {1}, {2} ({3} x {4})",
                        PrinterModelFullName, this.colorMode, pmQualityString, printResolutionCR, printResolutionPF);
                    }
                }
                else
                { this.Text = String.Format("{0}, {1} ({2}), {3} ({4} x {5})",
                    PrinterModelFullName, this.colorMode, this.inkSet, pmQualityString, printResolutionCR, printResolutionPF);
                }
            }
            else    // Command-line window
            {
                // The menu window's caption uses the same parts, always includes the mode name,
                // and ends with the localised assembly title.
                if (String.Equals(this.colorMode,this.inkSet) || sts)
                { this.Text = String.Format("{0}, {1}, {2} ({3} x {4}) - {5}",
                        PrinterModelFullName, this.colorMode, pmQualityString, printResolutionCR, printResolutionPF, Resources.GetLocalizedString(MainController.AssemblyTitle));
                }
                else
                { this.Text = String.Format("{0}, {1} ({2}), {3} ({4} x {5}) - {6}",
                        PrinterModelFullName, this.colorMode, this.inkSet, pmQualityString, printResolutionCR, printResolutionPF, Resources.GetLocalizedString(MainController.AssemblyTitle));
                }
            }
            #endregion "Revised dynamic display of options"

            // The suspended layouts are resumed without an immediate layout pass. The single
            // PerformLayout at the end runs after any size corrections.
            if (this.operationMode != OperationMode.DialogBox)      // Table for menu strip
            {
                mainMenuStrip.ResumeLayout(false);
                mainMenuStrip.PerformLayout();
            }
            this.ResumeLayout(false);

            // The client size may have been scaled by the system: recompute the widths for the actual size
            if (ClientSize.Width != contentWidth || ClientSize.Height != clientHeight)
            {
                // A client size that differs from the computed one means the system scaled the
                // form. The effective DPI is the size ratio times 96, rounded. For example, width
                // 674 against 450 gives (64704 + 225) / 450 = 144, where plain division would give
                // 143.
                dpiXa = (96 * ClientSize.Width + contentWidth / 2) / contentWidth;      // The [Num/Denom+1/2] trick forces round-to-nearest
                dpiYa = (96 * ClientSize.Height + clientHeight / 2) / clientHeight;

                // The checkbox limit and base column width are scaled by the same width ratio. The
                // column widths are then recomputed with the same walk as before, using the
                // checkboxes' scaled preferred sizes.
                int checkBoxMaxWidth = (checkBoxContentWidth * ClientSize.Width + contentWidth / 2) / contentWidth;
                int column = 0;
                i1 = 0;
                while (i1 < optionCount)
                {
                    // The base width 72 is scaled by the ratio of actual to computed width. For
                    // example, 675 against 450 gives (48600 + 225) / 450 = 108.
                    int columnWidth = (72 * ClientSize.Width + contentWidth / 2) / contentWidth;
                    for (int row = 0; i1 < optionCount && row < nRows &&
                         (nColumns < 2 || column != 0 || this.option[i1] != Option.UVControl); i1++)
                    {
                        Option rowOption = this.option[i1];
                        switch (rowOption)
                        {
                        case Option.UVControlR1CW:
                        case Option.UVControlR2CW:
                        case Option.UVControlR3CW:
                        case Option.UVControlR4CW:
                        case Option.UVControlR5CW:
                        case Option.UVControlR6CW:

                        case Option.UVControlR1CCW:
                        case Option.UVControlR2CCW:
                        case Option.UVControlR3CCW:
                        case Option.UVControlR4CCW:
                        case Option.UVControlR5CCW:
                        case Option.UVControlR6CCW:
                        case Option.CurrentJobNumber:
                            continue;                                           // Shares the row of the previous option
                        case Option.UVControlMin:       case Option.UVControlL2CW:      case Option.UVControlL3CW:
                        case Option.UVControlL4CW:      case Option.UVControlL5CW:      case Option.UVControlL6CW:

                        case Option.UVControlL1CCW:     case Option.UVControlL2CCW:     case Option.UVControlL3CCW:
                        case Option.UVControlL4CCW:     case Option.UVControlL5CCW:     case Option.UVControlL6CCW:

                        case Option.TotalNumberOfJobs:
                            break;
                        default:
                            int width = checkBox[i1].PreferredSize.Width;
                            if (width <= checkBoxMaxWidth && columnWidth < width)
                            {
                                columnWidth = width;
                            }
                            break;
                        }
                        row++;
                    }
                    checkBox_Size_Width[column] = columnWidth;
                    column++;
                }

                // In the menu window the separator is moved below the rescaled menu strip, and the
                // text box is refit to the new client width with equal margins.
                if (this.operationMode != OperationMode.DialogBox)
                {
                    separatorLabel.Location = new Point(separatorPBH_Left, mainMenuStrip.PreferredSize.Height);
                    pmCommandsTextBox.Width = ClientSize.Width - pmCommandsTextBox.Left * 2;
                }
                // At least one column is kept for ResizeContent, which is called next.
                if (nColumns < 1) nColumns = 1;

                ResizeContent();                            // Stretch dynamically resizable controls
            }
            // One layout pass applies all positions and sizes set since layout was resumed.
            this.PerformLayout();
        }
    }
}
