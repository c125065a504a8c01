using System;
using UnityEngine;

public class DataProtector
{
    protected long _seed;

    public DataProtector()
    {
        System.Random r = new System.Random();
        _seed = (((long)r.Next()) << 32) | r.Next();
    }

    public int Mask(int v)
    {
        return v ^ (int)_seed;
    }

    public uint Mask(uint v)
    {
        return v ^ (uint)_seed;
    }

    public long Mask(long v)
    {
        return v ^ _seed;
    }

    public ulong Mask(ulong v)
    {
        return v ^ (ulong)_seed;
    }

    public float Mask(float v)
    {
        unsafe
        {
            int length = *((int*)&v) ^ (int)_seed;
            return *(float*)&length;
        }
    }

    public double Mask(double v)
    {
        unsafe
        {
            long length = *((long*)&v) ^ _seed;
            return *(double*)&length;
        }
    }
}
