/*
 * Wraps the Office macro security level (MsoAutomationSecurity) as an editable property that can
 * be serialized. PropAutomationSecurity keeps the value in oValue. Anything that does not match
 * one of the three entries in the description's static selection table is turned into
 * msoAutomationSecurityByUI. PropAutomationSecurityDesc owns that table and uses it to supply list
 * choices, display names and the selected index. It creates its own default property object in
 * clsInit.
 */
using System.Data;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System;
using EPControl;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Core;
using office = Microsoft.Office.Core;

namespace SyraVik {
	public delegate bool IECallBack(int hwnd, int lParam);

 //------------------------------------P  PropAutomationSecurity
	/// <summary>
	/// プロパティ:マクロ実行確認
	/// </summary>
	[Serializable]
	public class PropAutomationSecurity : clsProperty,ISerializable, ICloneable {

		// こんとるーる、その２：値を変換する？
		public static Microsoft.Office.Core.MsoAutomationSecurity ToAutomationSecurity(object p) {
			// The check is against the three listed members only, so a string, a null or an
			// unlisted enum member falls back to ByUI instead of throwing.
			if( PropAutomationSecurityDesc.IsValidValue( p ) )
			return (Microsoft.Office.Core.MsoAutomationSecurity)p;
			return Microsoft.Office.Core.MsoAutomationSecurity.msoAutomationSecurityByUI;
		}

		public PropAutomationSecurity() {
			oValue = Microsoft.Office.Core.MsoAutomationSecurity.msoAutomationSecurityByUI;
		}
		public PropAutomationSecurity(object p) {
			oValue = ToAutomationSecurity( p );
		}

		object ICloneable.Clone() {
			return this.Clone2();
		}
		/// <summary>
		/// シリアル化
		/// <remarks>通常は変更の必要なし</remarks>
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context){
			// The value is coerced again before the cast, so the stored integer always matches a
			// table entry.
			int d = (int)ToAutomationSecurity( oValue );
			info.AddValue("d", d);
		}
		/// <summary>
		/// デシリアル化
		/// <remarks>通常は変更の必要なし</remarks>
		/// </summary>
		protected PropAutomationSecurity(SerializationInfo info, StreamingContext context) {
			int d = info.GetInt32("d");
			// The integer read back goes through the same coercion, so a number outside the table
			// restores as ByUI.
			oValue = ToAutomationSecurity( d );
		}

		public override bool setProperty(object oVal) {
			// Unlike the constructor, this rejects an invalid value: oValue is left unchanged and
			// false tells the caller the edit failed.
			if( PropAutomationSecurityDesc.IsValidValue( oVal ) ) {
				oValue = ToAutomationSecurity( oVal );
				return true;
			}
			else {
				return false;
			}
		}

		public override object getCoreValue() {
			return oValue;
		}
		// こんとーる、その２：
		public override  string ToString() {
			// The display text comes from the description table, so the table's short name is
			// shown rather than the enum member name.
			return ToDispString();
		}
		public override string ToDispString() {
			return PropAutomationSecurityDesc.ToString( oValue );
		}

	}
    //-------------------------------------P  PropAutomationSecurityDesc

	/// <summary>
	/// プロパティ記述クラス:マクロ実行確認
	/// </summary>
	public class PropAutomationSecurityDesc : clsPropertyDesc, ICloneable { 
		// こんとーる、その１：リストボックスの値
		private static stPropertySelection[] selects;
  //-----------------
		static PropAutomationSecurityDesc() {
			// The table order fixes the indexes that SelectIndex returns: ByUI is 0, ForceDisable
			// is 1 and Low is 2.
			selects = new stPropertySelection[3];
			selects[0].sName = "AutomationSecurityByUI";
			selects[0].Value = Microsoft.Office.Core.MsoAutomationSecurity.msoAutomationSecurityByUI;
			selects[1].sName = "AutomationSecurityForceDisable";
			selects[1].Value = Microsoft.Office.Core.MsoAutomationSecurity.msoAutomationSecurityForceDisable;
			selects[2].sName = "AutomationSecurityLow";
			selects[2].Value = Microsoft.Office.Core.MsoAutomationSecurity.msoAutomationSecurityLow;
		}
		public static string ToString(object v) {
			// An unmatched value yields an empty string, and a failed cast yields the exception
			// message as the display text.
			string s = "";
			try {
				Microsoft.Office.Core.MsoAutomationSecurity val = (Microsoft.Office.Core.MsoAutomationSecurity)v;
				for( int i = 0; i < selects.Length; i++ ){
					if( val == (Microsoft.Office.Core.MsoAutomationSecurity)selects[i].Value ){
						s = selects[i].sName; 
						break;
					}
				} 
			}
			catch( Exception e ) {
				s = e.Message;
			}
			return s;
		}
		//-----------------

		object ICloneable.Clone() {
			return this.Clone2();
		}
  //-----------------
		protected override void clsInit(){
			// Uses the parameterless constructor, so a fresh description starts at ByUI.
			objProperty = new PropAutomationSecurity();
		}
		public PropAutomationSecurityDesc(){ // 自プロバティエディタが呼ぶ
		} 
		public PropAutomationSecurityDesc(int idx ,bool common,object sample):base( idx, common, sample){ // 汎用プロパティウインドウが呼ぶ
		} 

		public static bool IsValidValue(object x){
			// A null is rejected up front; any other cast failure is swallowed by the empty catch
			// and gives false.
			if( x == null ) return false;
			bool bRet = false;
			try{ 
				Microsoft.Office.Core.MsoAutomationSecurity val = (Microsoft.Office.Core.MsoAutomationSecurity)x;
				for( int i = 0; i < selects.Length; i++ ){
					// 引数は EnumClass値 Microsoft.Office.Core.MsoAutomationSecurity 型
					if( (Microsoft.Office.Core.MsoAutomationSecurity)selects[i].Value == val ){
						bRet = true;
						break;
					}
				}
			}catch{ 
			}
			return bRet;
		}

		public override int SelectIndex() {
			// Coercion maps an unlisted stored value to ByUI, which this loop then finds at index
			// 0.
			Microsoft.Office.Core.MsoAutomationSecurity val = PropAutomationSecurity.ToAutomationSecurity( objProperty.getCoreValue() );
			for( int i = 0; i < selects.Length; i++ ){
				// 引数は EnumClass値 Microsoft.Office.Core.MsoAutomationSecurity 型
				if( (Microsoft.Office.Core.MsoAutomationSecurity)selects[i].Value == val ){
					return i;
				}
			}
			return -1;
		}

		public override stPropertySelection[] GetSelectionList() { 
			return selects;
		}
		// こんとろーる、その１：編集可能？
		public override bool allowInPlaceEditing() { 
			return false;
		}
		// こんとろーる、その３：
		public override string ToDispString() {
			return ToString( objProperty.getCoreValue() );
		}
	}
}
