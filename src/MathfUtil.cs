/*
 * Static helpers: a point-in-quadrilateral test built on 2D cross products, random chance checks,
 * range remapping, lowercase hex MD5 and a repeating-key XOR over part of a string. HttpManager
 * uses MD5 and XORM to decode and verify server replies.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;

public class MathfUtil {
	
	public static bool isINRect(Vector3 point, Vector3 v0,Vector3 v1,Vector3 v2, Vector3 v3){
		float px = point.x;
		float py = point.y;
		float v0x = v0.x;
		float v0y = v0.y;
		float v1x = v1.x;
		float v1y = v1.y;
		float v2x = v2.x;
		float v2y = v2.y;
		float v3x = v3.x;
		float v3y = v3.y;
		
		// Uses only x and y. Each product is at most zero when the point lies between two opposite
		// edges or on one, so edges count as inside; for the unit square and point (0.5,0.5), both
		// products are -0.25.
		if (Multiply(px, py, v0x, v0y, v1x, v1y)*Multiply(px, py, v3x, v3y, v2x, v2y)<=0 
		    && Multiply(px, py, v3x, v3y, v0x, v0y)*Multiply(px, py, v2x, v2y, v1x, v1y)<=0) {   
			return true;
		}   
		return false;  
	}
	
	static float Multiply (float p1x,  float p1y,  float p2x,  float p2y,  float p0x,  float p0y) {   
		return (p1x-p0x)*(p2y-p0y)-(p2x-p0x)*(p1y-p0y);  
	}
	
	/// <summary>
	/// 在 1 - range 中随机获取一个数，获取辣个数。
	/// </summary>
	/// <returns><c>true</c>, if rand success was ised, <c>false</c> otherwise.</returns>
	/// <param name="range">Range.</param>
	public static bool IsRandSuccess(int range){
		// Integer Random.Range excludes the maximum, so the chance is 1 in range: range 4 gives
		// 25%, and range 1 always succeeds.
		return UnityEngine.Random.Range(0, range)==0;
	}
	
	/// <summary>
	/// 根据大小，在100内随机一个数，“大小”同“获胜概率”
	/// </summary>
	/// <returns><c>true</c>, if 100 was randed, <c>false</c> otherwise.</returns>
	/// <param name="range">Range.</param>
	public static bool Rand100(int range){
		// The roll is 1 to 100, so range 30 succeeds 30% of the time; 100 or more always succeeds,
		// and 0 or less never does.
		return range >= UnityEngine.Random.Range(1, 101);
	}

	//value根据比例换算成其它比例的值
	public static float InverseLerp (float _value,float _origMin, float _origMax,float _toMin,float _toMax) {
		// Mathf.InverseLerp clamps to 0..1, so the result stays inside the target range; 5 in
		// 0..10 mapped to 100..200 gives 150.
		return (Mathf.InverseLerp (_origMin, _origMax, _value)) * (_toMax-_toMin) + _toMin;
	}

    public static  string MD5(string pToEncrypt)
    {
        MD5 md5 = System.Security.Cryptography.MD5.Create();//实例化一个md5对像
        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(pToEncrypt);     
        byte[] Hash = md5.ComputeHash(bytes);       // 加密绑定String数组并返回一个加密Byte数组  
        StringBuilder str = new StringBuilder();        //实例化字符串生成器  
        for (int i = 0; i < Hash.Length; i++)       //遍历数组  
        {  
            str.Append(Hash[i].ToString("x2"));     //根据Hash数组生成字符串生成器字符串，"x2"即十六进制  
        }  
        return str.ToString(); //返回字符串类型
    }

    /// <summary>
    /// Indexes are inclusive; returns -1 with an empty output for a bad range or an empty key,
    /// otherwise 0.
    /// </summary>
    public static int XORM(out string stream_out, string stream_in,string secret,int end,int begin = 0,int secretBeg = 0)
    {
        //begin,end下标必须合法
        //密钥最少1个字符
        //------------------------------
        if (begin < 0 || end >= stream_in.Length || begin > end ||
            secret.Length == 0)
        {
            stream_out = string.Empty;
            return -1;
        }

        byte[] bytesIn = System.Text.Encoding.ASCII.GetBytes(stream_in);
        byte[] bytesKey = System.Text.Encoding.ASCII.GetBytes(secret);
        int keyLen = secret.Length;

        int secretPos = secretBeg % keyLen;

        for (int i = begin; i <= end; ++i)
        {
            secretPos %= keyLen;
            bytesIn[i] = (byte)(bytesIn[i] ^ bytesKey[secretPos]);
            // A byte equal to its key byte would become zero, so it takes the key byte instead:
            // 0x61 with key 0x61 yields 0x61.
            if (bytesIn[i] == 0)
                bytesIn[i] = bytesKey[secretPos];
            ++secretPos;
        }

        stream_out = System.Text.Encoding.ASCII.GetString(bytesIn);
   
        return 0;
    }
}
