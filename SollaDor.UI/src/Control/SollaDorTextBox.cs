/*
 * A text box that swaps its CSS class in the browser as it gains and loses focus, and can move
 * focus to another element when Enter is pressed. The constructor writes the onfocus and onblur
 * attributes from the default class names. The onFocus and onBlurCss setters rewrite those
 * attributes, while Class sets the server-side CSS class. SetFocusButtonID keeps its value in view
 * state and adds a keydown handler.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using SollaDor.Common;
using SollaDor.Config;

namespace SollaDor.UI.Control
{
    [
    DefaultProperty("Text"),
    ToolboxData("<{0}:SollaDorTextBox runat=server></{0}:SollaDorTextBox>"),
    Designer("System.Web.UI.Design.WebControls.PreviewControlDesigner, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]

    public class SollaDorTextBox : TextBox
    {

        /// <summary>
        /// Field initializers have already run at this point, so focus applies class colorfocus and
        /// blur applies colorblur.
        /// </summary>
        public SollaDorTextBox()
        {
            this.Attributes.Add("onfocus", "this.className='" + _onFocusCss + "';");
            this.Attributes.Add("onblur", "this.className='" + _onBlurCss + "';");
            base.CssClass = _Class;
        }

        /// <summary>
        /// style
        /// </summary>
        private string _onFocusCss = "colorfocus";
        [Description("文本框获取焦点时触发的事件")]
        [Category("Appearance"), Bindable(true)]
        public string onFocus
        {
            get
            {
                return _onFocusCss;
            }
            set
            {
                _onFocusCss = value;
                // Assigning by key overwrites the handler written in the constructor, so the
                // latest value wins.
                this.Attributes["onfocus"] = "this.className='" + _onFocusCss + "';";
            }
        }

        /// <summary>
        /// style
        /// </summary>
        private string _onBlurCss = "colorblur";
        [Bindable(true), Description("文本框失去焦点时触发的事件")]
        [Category("Appearance")]
        public string onBlurCss
        {
            get
            {
                return _onBlurCss;
            }
            set
            {
                _onBlurCss = value;
                this.Attributes["onblur"] = "this.className='" + _onBlurCss + "';";
            }
        }

        /// <summary>
        /// This matches the default blur class, so leaving the box restores its starting class
        /// unless either value is changed.
        /// </summary>
        private string _Class = "colorblur";
        [
       Bindable(true),
       Category("Appearance"),
       DefaultValue("")
       ]
        public string Class
        {
            get
            {
                return _Class;
            }
            set
            {
                _Class = value;
                base.CssClass = _Class;
            }
        }

        [
     Bindable(true),
     Category("Appearance"),
     DefaultValue("")
     ]
        public string SetFocusButtonID
        {
            set
            {
                this.ViewState[this.ClientID + "_SetFocusButtonID"] = value;
                // An empty string is still stored, but it adds no handler and leaves any earlier
                // onkeydown in place.
                if (value != "")
                {                   
                    // Key code 13 is Enter, and the value is used as a client element id; for
                    // example, "btnGo" moves focus to the element whose id is btnGo.
                    this.Attributes.Add("onkeydown", "if(event.keyCode==13){document.getElementById('" + value + "').focus();}");                    
                }                
            }
            get
            {
                object o = this.ViewState[this.ClientID + "_SetFocusButtonID"];
                return (o == null ? "" : o.ToString());
            }
        }
    }
}
