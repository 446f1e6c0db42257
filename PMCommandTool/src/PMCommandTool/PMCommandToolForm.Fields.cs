/*
 * Declares the instance state of a Windows Forms dialog split across partial class files: menu
 * items, a text box, OK and Cancel buttons, and arrays of options, check boxes, labels and
 * controls, with companion bool and object arrays. It also holds bool flags, layout counts and
 * widths, and a long run of string settings plus three int ones. Besides the fields, it has a
 * helper that scales a pixel amount from a 96 dpi baseline to a given dpi. It also has a
 * constructor that passes every argument to a longer overload and supplies null for that
 * overload's one extra parameter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PMCommandTool {
  public partial class PMCommandToolForm : Form {
    private ToolTip toolTip;
    private Control toolTipControl;
    private Point toolTipLocation;
    private DateTime toolTipStartTime;
    /// <summary>
    /// Because System.Threading and System.Timers are not imported, Timer here resolves to
    /// System.Windows.Forms.Timer, whose Tick events are raised on the UI thread, so its handlers
    /// can touch controls directly.
    /// </summary>
    private Timer toolTipTimer;
    private MenuStrip mainMenuStrip;
    private ToolStripMenuItem fileToolStripMenuItem;
    private ToolStripMenuItem exitToolStripMenuItem;
    private ToolStripMenuItem editToolStripMenuItem;
    private ToolStripMenuItem undoToolStripMenuItem;
    private ToolStripSeparator cutToolStripSeparator;
    private ToolStripMenuItem cutToolStripMenuItem;
    private ToolStripMenuItem copyToolStripMenuItem;
    private ToolStripMenuItem pasteToolStripMenuItem;
    private ToolStripMenuItem deleteToolStripMenuItem;
    private ToolStripSeparator selectAllToolStripSeparator;
    private ToolStripMenuItem selectAllToolStripMenuItem;
    private ToolStripMenuItem toolsToolStripMenuItem;
    private ToolStripMenuItem readToolStripMenuItem;
    private ToolStripMenuItem writeToolStripMenuItem;
    private ToolStripMenuItem helpToolStripMenuItem;
    private ToolStripMenuItem aboutToolStripMenuItem;
    private Label separatorLabel;
    private TextBox pmCommandsTextBox;
    private PictureBox separatorPictureBox;
    private PictureBox separatorPictureBoxH;
    private Button okButton;
    private Button cancelButton;

    private Option[] option;
    private string[][] stringArray;

    private CheckBox[] checkBox;
    private bool[] checkBox_checkedSave;

    private Label[] label1;
    private Label[] label2;

    private Control[] control;
    private object[] control_valueSave;

    /// <summary>
    /// Like every bool field, these five start false when the form is constructed, until some code
    /// sets them.
    /// </summary>
    private bool checkBox_CheckedChanged_;
    private bool comboBox_SelectedIndexChanged_Disabled;
    private bool pmCommandsTextBox_TextChanged_Disabled;
    private bool pmCommandsTextBox_TextChanged_;
    private bool constrainForOptionAtIndex_Disabled;

    private int nOptions;
    private int nColumns;
    private int nRows;

    /// <summary>
    /// Stored as int, the same type ScaleForDpi takes for its dpi argument.
    /// </summary>
    private int dpiXa;
    private int dpiYa;

    private int[] checkBox_Size_Width;
    private int label1L_Size_Width;
    private int label1R_Size_Width;

    private OperationMode operationMode;

    private string outFileName;
    private string pmCommandsInitial;

    private string application;
    private string language;
    private string printerModel;
    private string inkSet;
    private string colorMode;
    private string printQualityMode;
    private string userDefinition;
    private string dotFamily;
    private string dotSize;
    private string dotSizeWV;
    private string nPasses;
    private string carriageSpeed;
    private string printDirection;
    private string effect;
    private string shuttleWidth;
    private string sideMargin;
    private string startFeed;
    private string mediaFeedAdj;
    private string mediaThickness;
    private string mediaVacuum;
    private string mediaCuttingMethod;
    private string dryingTime;
    private string preheaterTemp;
    private string platenHeaterTemp;
    private string dryerTemp;
    private string airHeaterTemp;
    private string layerPrintingMethod;
    private string layerPrintingSpeed;
    private string printCount;
    private string printCountForWhiteLayer;
    private string printCountForVarnishLayer;
    private string printCountForMetallicLayer;
    private string printCountInterval;
    private string uvRadiationMethod;
    private string uvControl;
    private string uvControlL1CW;
    private string uvControlR1CW;
    private string uvControlL2CW;
    private string uvControlR2CW;
    private string uvControlL3CW;
    private string uvControlR3CW;
    private string uvControlL4CW;
    private string uvControlR4CW;
    private string uvControlL5CW;
    private string uvControlR5CW;
    private string uvControlL6CW;
    private string uvControlR6CW;
    private string uvControlL1CCW;
    private string uvControlR1CCW;
    private string uvControlL2CCW;
    private string uvControlR2CCW;
    private string uvControlL3CCW;
    private string uvControlR3CCW;
    private string uvControlL4CCW;
    private string uvControlR4CCW;
    private string uvControlL5CCW;
    private string uvControlR5CCW;
    private string uvControlL6CCW;
    private string uvControlR6CCW;
    private string nUVScans;
    private string printheadHeight;
    private string printheadSelection;
    private string nozzleRowSelection;
    private string multiplePassLayerPrinting;
    private string totalNumberOfJobs;
    private string currentJobNumber;
    private string tableHeightChange;
    private string printingAreaIndication;
    private string fileName;
    private string userName;
    /// <summary>
    /// Unlike the string settings above, these three are ints, and the constructor receives them as
    /// int parameters rather than as strings.
    /// </summary>
    private int printResolutionCR;
    private int printResolutionPF;
    private int nBitsPerDot;

    private IContainer components;

    /// <summary>
    /// Scales i from 96 dpi to dpi by multiplying before dividing, so integer division truncates
    /// only the final result: dpi 144 and i 10 give 1440 / 96 = 15, while dpi 120 and i 10 give
    /// 1200 / 96 = 12, with the .5 dropped. The product i * dpi is computed in int, so it must fit
    /// in int range before the division.
    /// </summary>
    private int ScaleForDpi(int dpi, int i) {
      // At exactly 96 the method returns i unchanged; wherever i * 96 fits in int, the arithmetic
      // branch would give the same value.
      if (dpi != 96) {
        return i * dpi / 96;
      } else {
        return i;
      }
    }

    /// <summary>
    /// Forwards to the overload that has one more parameter, placed between layerPrintingMethod and
    /// pmCommands, and passes null there; every other argument keeps its position and value. The
    /// body is empty, so all setup happens in that overload.
    /// </summary>
    public PMCommandToolForm(OperationMode operationMode,
        string application, string language, string printerModel,
        string inkSet, string colorMode, string printQualityMode,
        int printResolutionCR, int printResolutionPF, int nBitsPerDot,
        string sideMargin, string layerPrintingMethod,
        string pmCommands, string title, string outFileName)
        : this(operationMode,
        application, language, printerModel,
        inkSet, colorMode, printQualityMode,
        printResolutionCR, printResolutionPF, nBitsPerDot,
        sideMargin, layerPrintingMethod, null,
        pmCommands, title, outFileName) {
    }
  }
}
