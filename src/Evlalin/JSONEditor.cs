/*
 * Converts between JSON text and objects of a given type by passing straight through to LitJson's
 * JsonMapper.
 */
using UnityEngine;

namespace Evlalin {
	public class JSONEditor {
	    void Start() {
	        
	    }
	    
	    void Update() {
	
	    }
	
	    public static Type JSONToObject<Type>( string jsonText ){
			return LitJson.JsonMapper.ToObject<Type>(jsonText);
	    }
	    
	    public static string ObjectToJSON<Type>( Type jsonObject ) {
	    	return LitJson.JsonMapper.ToJson(jsonObject);
	    }
	}
}
