using System.Collections;
using System.Collections.Generic; //make dynamic arrays
using System.Globalization;
using System.Text.RegularExpressions; //string filtering
using System.Reflection; //get declared variables
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Finder shows all variables of a gameobjects components enabling the user to get value information on them.
/// Editable values can be changed in the play-state and are then reflected in code as well.
/// </summary>
[ExecuteInEditMode]
// Reflection is used to get information of the declared variable inside your script.
public class EasyVariables : MonoBehaviour {

  //the holder every instance of this class which are active and this way invoking the nessasary repaint to update each active finders ui synchron.
  [HideInInspector]
  public static List<EasyVariables> allInstances = new List<EasyVariables>();




  public enum OverlayPosition { TopLeft, TopRight, BottomLeft, BottomRight };
  public OverlayPosition overlayPosition = OverlayPosition.TopLeft;


  //Array of booleans which indicate if the editable variable is beeing edited.
  bool[] isEditing;
  //String holder of the variables allowing the user to edit the field before he applies the new value to the variable.
  string[] editingField;
  bool resetEditingOptions;



  // How the finders UI may look:
  public enum Design { Default };
  public Design design = Design.Default;






  //##########################################################################################
  //This section is for controling the default look of the finder.
  //The minimize button can change the look of the GUI to minimize the displayed data.
  bool minimized = false;


  //window position
  Vector2 windowPosition = new Vector2(0, 0);
  //current interaction point to allow the user to move the window anywhere on screen
  Vector3 dragStart = new Vector2(0, 0);
  bool dragging = false;
  //How wide the GUI may look.
  public readonly int guiWidth_Default = 1200;
  //Some built-in-settings the user can switch.
  [HideInInspector]
  public bool foldoutSettings = false;
  //The size the window should take on. Usually I just calculate it from active gui elements.
  public int windowWidth;
  public int windowHieght;
  //A color for the value text on the overlay
  public Color signatureColor = new Color(0, 1, 0.7f);
  //Editing variables is as convenient as it gets. However, you can deactivate this option for performance.
  public bool editable = true;







  //#####################################################################################
  //Helper fields for the component selection allowing information like names and the component it self to selected
  [HideInInspector]
  public Behaviour[] comps;
  [HideInInspector]
  public string[] componentNames;
  [HideInInspector]
  public int type;
  //######################################################################################
  //Textures used for buttons.
  [HideInInspector]
  public Texture dot, bg, tex_edit, tex_maximize, tex_minimize;
  Behaviour currentComponent;
  int currentFieldCount;
  GUIStyle editButtonTextureStyle, minimizeButtonTextureStyle;






  void OnEnable() {
    //this adds the obect which has the Finder Script attached to the instance holder so the window position of every finder in the scene can be optimally positioned.
    if (!allInstances.Contains(this)) {
      allInstances.Add(this);
      for (int i = 0; i < allInstances.Count; i++) {
        allInstances[i].updateListing();
      }
    }
    minimizeButtonTextureStyle = new GUIStyle();
    editButtonTextureStyle = new GUIStyle();
    windowWidth = guiWidth_Default;
    windowPosition.x = Screen.width / 2 - guiWidth_Default / 2;
  }



  public void updateListing() {
    if (allInstances.Count == 1) {
      minimized = false;
      return;
    }
    minimized = true;
    int count = 0;

    for (int i = 0; i < allInstances.Count; i++) {
      if (allInstances[i] == this) {
        count = i;
        break;
      }
    }
    windowPosition.y = count * 30;
  }



  void OnDisable() {
    disableInstance();
  }
  void OnDestroy() {
    disableInstance();
  }
  void disableInstance() {
    //remove this instance from the list if the game object gets disabled, destroyed or the scene unloaded
    if (allInstances.Contains(this)) {
      allInstances.Remove(this);
    }
    //after this instance have been removed, we need to update the position of all remaining finders
    for (int i = 0; i < allInstances.Count; i++) {
      allInstances[i].updateListing();
    }
  }




  // Use this for initialization
  void Start() {
    resetEditingOptions = true;
    minimizeButtonTextureStyle = new GUIStyle();
    editButtonTextureStyle = new GUIStyle();
    windowWidth = guiWidth_Default;
    windowPosition.x = Screen.width / 2 - guiWidth_Default / 2;
  }

  // Update is called once per frame
  void Update() {

    Vector3 currentPosition = Input.mousePosition;
    if (dragging) {
      windowPosition.x -= dragStart.x - currentPosition.x;
      windowPosition.y += dragStart.y - currentPosition.y;
      dragStart = Input.mousePosition;
    }

    Vector2 guiSize = new Vector2(windowWidth, windowHieght);

    //Updating the chance of the user dragging the window.
    if (minimized) {
      if (Input.GetMouseButtonDown(0) && currentPosition.x > windowPosition.x && currentPosition.x < (windowPosition.x + guiSize.x) && currentPosition.y < Screen.height - windowPosition.y - guiSize.y && currentPosition.y > Screen.height - windowPosition.y) {
        dragging = true;
        dragStart = Input.mousePosition;
      }
    } else {
      if (Input.GetMouseButtonDown(0) && currentPosition.x > windowPosition.x && currentPosition.x < (windowPosition.x + guiSize.x) && currentPosition.y < Screen.height - windowPosition.y && currentPosition.y > Screen.height - windowPosition.y - guiSize.y) {
        dragging = true;
        dragStart = Input.mousePosition;
      }
    }



    if (Input.GetMouseButtonUp(0)) {
      dragging = false;
    }
  }





  //###################################################################################
  //######### The actual interface override of the UnityEngine built GUI ###############
  //###################################################################################

  void OnGUI() {
    if (comps == null || comps.Length == 0) { return; }
    int count = 0;
    int distanceBetweenEditables = 50;
    int lineHeight = 1;
    int finalWidth = windowWidth;
    int marginTop = (int)windowPosition.y;
    int marginLeft = (int)windowPosition.x;

    GUIStyle titleStyle = new GUIStyle();
    titleStyle.fontStyle = FontStyle.Bold;
    titleStyle.fontSize = 45;
    titleStyle.normal.textColor = Color.white;

    GUIStyle signatureStyle = new GUIStyle();
    signatureStyle.fontSize = 45;
    signatureStyle.normal.textColor = signatureColor;

    GUIStyle editStyle = new GUIStyle();
    editStyle.fontSize = 45;
    editStyle.normal.textColor = Color.yellow;
    editStyle.normal.background = bg as Texture2D;

    GUI.color = Color.white;





    Behaviour comp = comps[type];

    List<FieldInfo> fieldInfo = getFields(comp, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
    // Creating Array of editing variables only if selection changes.
    if (currentComponent != comp || currentFieldCount != fieldInfo.Count || resetEditingOptions) {

      //Some variables are readonly and can not be edited, therefore we need to sort them out.
      int editableCount = 0;
      for (int i = 0; i < fieldInfo.Count; i++) {
        if (editingSupported(fieldInfo[i])) { editableCount++; }
      }


      isEditing = new bool[editableCount];
      editingField = new string[editableCount];
      for (int i = 0; i < editableCount; i++) {
        isEditing[i] = false;
        editingField[i] = string.Empty;
      }
      resetEditingOptions = false;
    }
    currentComponent = comp;
    currentFieldCount = fieldInfo.Count;







    //calculating the whole height of the variable list GUI
    windowHieght = count;
    for (int i = 0; i < fieldInfo.Count; i++) {
      //beeing editable is optional and sometimes not even possible
      if (!editable || !editingSupported(fieldInfo[i])) { windowHieght--; }
      windowHieght++;
    }



    if (minimized) {
      windowHieght = -60;
      windowWidth = guiWidth_Default / 2;

      //draw GUI Box which holds all variables
      GUI.Box(new Rect(marginLeft - 5, marginTop - 5, windowWidth, windowHieght + 10), string.Empty);

      //create minimize / maximize button in the upper left corner to toggle the detail mode of the finder visual.
      CreateMinimizeButton(marginLeft, marginTop - 25);

      //create object name in the middle of the gui.
      CreateObjectNameDisplay(marginLeft, marginTop - 25, windowWidth);

    } else {
      windowWidth = guiWidth_Default;
      //create minimize / maximize button in the upper left corner to toggle the detail mode of the finder visual.
      CreateMinimizeButton(marginLeft, marginTop - 25);

      //create object name in the middle of the gui.
      CreateObjectNameDisplay(marginLeft, marginTop - 25, windowWidth);




      windowHieght *= distanceBetweenEditables;

      //draw GUI Box which holds all variables
      GUI.Box(new Rect(marginLeft - 5, marginTop - 5, windowWidth, windowHieght + 10), string.Empty);






      int guiDataIterator = 0;
      //create GUI Labels and Text Field for all editable and platform-supported variables.
      for (int f = 0; f < fieldInfo.Count; f++) {
        //its not readonly, its public (probably)
        if (editable && editingSupported(fieldInfo[f])) {

          //create variable name label
          Rect valueLabelPos = new Rect(marginLeft + 55, marginTop + count * distanceBetweenEditables, finalWidth, distanceBetweenEditables - lineHeight);
          GUI.Label(valueLabelPos, fieldInfo[f].Name, titleStyle);

          //create clickable edit button
          Rect editButtonPos = CreateEditButton(marginLeft, marginTop + count * distanceBetweenEditables, distanceBetweenEditables, count, finalWidth);
          if (GUI.Button(editButtonPos, tex_edit, editButtonTextureStyle)) {
            //if editing is in progress 'click' sets editing false and applies the entered value to code
            if (isEditing[guiDataIterator]) {
              isEditing[guiDataIterator] = false;
              object parsed = getParse(fieldInfo[f], editingField[guiDataIterator]);
              if (parsed != null) { fieldInfo[f].SetValue(currentComponent, parsed); }
            } else {
              isEditing[guiDataIterator] = true;
              object currentValue = fieldInfo[f].GetValue(comp);
              editingField[guiDataIterator] = currentValue == null ? string.Empty : currentValue.ToString();
            }
          }


          string valueString = fieldInfo[f].GetValue(comp) == null ? "empty" : getEditableValueString(fieldInfo[f].GetValue(comp).ToString(), finalWidth);
          Rect valuePos = CreateValueIndicator(marginLeft, marginTop + count * distanceBetweenEditables, distanceBetweenEditables, lineHeight, count, finalWidth);
          Rect editFieldPos = CreateEditField(marginLeft, marginTop + count * distanceBetweenEditables, distanceBetweenEditables, count, finalWidth);
          if (isEditing[guiDataIterator]) {
            editingField[guiDataIterator] = GUI.TextField(editFieldPos, editingField[guiDataIterator], editStyle);
          } else {
            GUI.Label(valuePos, valueString, signatureStyle);
          }


          guiDataIterator++;
        } else {
          count--; // this way the height of editbale labels and their textfields can displayed in a top down line order.
        }

        count++;
      }


      windowPosition.x = Mathf.Clamp(windowPosition.x, 5, Screen.width - finalWidth);
      windowPosition.y = Mathf.Clamp(windowPosition.y, 60, Screen.height - count * distanceBetweenEditables - 10);

    }
  }




  string getNotEditableValueString(string valueString, int guiWidth) {
    float max = guiWidth;
    if (GUI.skin.label.CalcSize(new GUIContent(valueString)).x > max) {
      valueString = createMediumStringScript(valueString);
    }
    if (GUI.skin.label.CalcSize(new GUIContent(valueString)).x > max) {
      valueString = createShortStringScript(valueString);
    }

    return valueString;
  }
  string getEditableValueString(string valueString, int guiWidth) {
    float max = guiWidth;
    if (GUI.skin.label.CalcSize(new GUIContent(valueString)).x > max) {
      valueString = createShortStringVariable(valueString);
    }


    return valueString;
  }




  Rect CreateEditField(int marginLeft, int marginTop, int distanceBetweenEditables, int valueIndex, int guiWidth) {
    return new Rect(marginLeft + 1000, marginTop, 200, 50);
  }
  Rect CreateEditButton(int marginLeft, int marginTop, int distanceBetweenEditables, int valueIndex, int guiWidth) {
    return new Rect(marginLeft, marginTop + 5, 45, 45);
  }
  Rect CreateValueIndicator(int marginLeft, int marginTop, int distanceBetweenEditables, int buttonSpace, int valueIndex, int guiWidth) {
    return new Rect(marginLeft + 1000, marginTop, 50, distanceBetweenEditables - buttonSpace + 50);
  }
  void CreateMinimizeButton(int marginLeft, int marginTop) {
    Rect editButtonPos = new Rect(marginLeft, marginTop - 25, 45, 45);
    if (GUI.Button(editButtonPos, tex_minimize, minimizeButtonTextureStyle)) {
      minimized = !minimized;
    }
  }
  void CreateObjectNameDisplay(int marginLeft, int marginTop, int guiWidth) {
    //create GUI info label
    GUI.color = Color.white;
    GUIStyle infoStyle = new GUIStyle();
    if (!minimized) {
      infoStyle.alignment = TextAnchor.MiddleCenter;
    }
    infoStyle.fontStyle = FontStyle.Bold;
    infoStyle.normal.textColor = Color.white;
    infoStyle.fontSize = 50;
    if (minimized) {
      marginLeft += 50;
    }
    GUI.Label(new Rect(marginLeft, marginTop - 25, guiWidth, 30), gameObject.name, infoStyle);
  }






  //This is a reflection function retrieving the values of every variable of the selected component on the target object it is attached to.
  List<FieldInfo> getFields(Behaviour m, BindingFlags flags) {
    FieldInfo[] baseFields = m.GetType().BaseType.GetFields(flags);
    FieldInfo[] fields = m.GetType().GetFields(flags);
    List<FieldInfo> fieldInfolist = new List<FieldInfo>(fields);
    foreach (FieldInfo baseField in baseFields) {
      if (!editingSupported(baseField)) {
        fieldInfolist.Remove(baseField);
      }
    }

    return fieldInfolist;
  }




  //This parse function allows use to just write flat variable content into the dynamically created fields of the finder. After reading out the string it parses it back to its corresponding type.
  object getParse(FieldInfo fieldInfo, string inputString) {
    Type fieldType = fieldInfo.FieldType;
    object returnObject = null;

    if (fieldType == typeof(int)) {
      if (int.TryParse(Regex.Replace(inputString, @"[^0-9-]", string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out int intValue)) { returnObject = intValue; }

    } else if (fieldType == typeof(float)) {
      if (double.TryParse(Regex.Replace(inputString, @"[^0-9.eE+-]", string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out double floatValue)) { returnObject = (float)floatValue; }

    } else if (fieldType == typeof(double)) {
      if (double.TryParse(Regex.Replace(inputString, @"[^0-9.eE+-]", string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out double doubleValue)) { returnObject = doubleValue; }

    } else if (fieldType == typeof(string)) {
      returnObject = inputString;

    } else if (fieldType == typeof(bool)) {
      string read = Regex.Replace(inputString, @"[^FfAaLlSsEeTtRrUu01]", string.Empty);
      if (read == "FALSE" || read == "False" || read == "false" || read == "0") {
        returnObject = false;
      } else if (read == "TRUE" || read == "True" || read == "true" || read == "1") {
        returnObject = true;
      }

    }

    return returnObject;
  }






  bool editingSupported(FieldInfo fieldInfo) {
    Type fieldType = fieldInfo.FieldType;
    Type[] types = new Type[] { typeof(int), typeof(string), typeof(float), typeof(double), typeof(bool) };
    for (int i = 0; i < types.Length; i++) {
      if (types[i] == fieldType) {
        return true;
      }
    }
    return false;
  }




  //#############################
  //##### String Modification
  //#############################
  string createShortStringVariable(string input) {
    int index = input.IndexOf(".");
    if (index > 0) {
      input = input.Substring(0, index);
    }

    return "[" + Regex.Replace(input, @"[^A-Z_.0-9]", string.Empty) + "]";
  }
  string createMediumStringScript(string input) {
    int index = input.IndexOf("(");
    if (index > 0) {
      input = input.Substring(0, index);
    }
    return input;
  }
  string createShortStringScript(string input) {
    int index = input.IndexOf("(");
    if (index > 0) {
      input = input.Substring(0, index);
    }

    return "[" + Regex.Replace(input, @"[^A-Z_.()]", string.Empty) + "]";
  }




  class ValueHolder {
    public Queue<float> values;
    public bool visible = true;
    int graphResolution = 50;

    public ValueHolder(int graphResolution) {
      this.graphResolution = graphResolution;
      values = new Queue<float>();
    }

    public void addValue(float v) {
      if (values.Count >= graphResolution) {
        values.Dequeue();
      }
      if (values.Count < graphResolution) {
        values.Enqueue(v);
      }
    }

    public int getValueCount() {
      return values.Count;
    }

    public Vector2[] getValues() {
      float[] floatValues = values.ToArray();
      Vector2[] vector2Values = new Vector2[graphResolution];
      float min = Mathf.Infinity;
      float max = Mathf.NegativeInfinity;
      for (int i = 0; i < floatValues.Length; i++) {
        if (floatValues[i] < min) {
          min = floatValues[i];
        }
        if (floatValues[i] > max) {
          max = floatValues[i];
        }
      }
      for (int i = 0; i < floatValues.Length; i++) {
        vector2Values[i].x = (1f / graphResolution) * i;
        vector2Values[i].y = Mathf.InverseLerp(min, max, floatValues[i]);
      }
      return vector2Values;
    }

  }
}
