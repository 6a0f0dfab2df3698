/*
 * Widens the letter spacing of a UI Text by shifting its generated mesh vertices. The text is
 * split on newlines into Line objects that record each line's range in the triangle stream, which
 * uses six vertices per character. ModifyMesh moves every character after the first in a line
 * right by _textSpacing times its position in that line. It then writes the moved corners back
 * into the VertexHelper's four-vertex quads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Line
{
    //一行的起始字符顶点的序号
    private int _startVertexIndex;

    //一行的最后一个字符底点的序号
    private int _endVertexIndex;

    //一行的总的字符顶点数
    private int _vertexCount;

    public Line(int startVertexIndex, int length)
    {
        _startVertexIndex = startVertexIndex;
        // Each character takes six stream vertices: a line starting at 12 with length 3 ends at 29
        // and holds 18 vertices.
        _endVertexIndex = length * 6 - 1 + startVertexIndex;
        _vertexCount = length * 6;
    }

    public int StartVertexIndex
    {
        get { return _startVertexIndex; }
    }

    public int EndVertexIndex
    {
        get { return _endVertexIndex; }
    }

    public int VertexCount
    {
        get { return _vertexCount; }
    }
}

[AddComponentMenu("UI/Effects/TextSpacing")]
//给需要拉伸的控件添加拉伸插件
public class TextSpacing : BaseMeshEffect
{
    public float _textSpacing = 1;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive() || vh.currentVertCount == 0)
        {
            return;
        }
        Text text = GetComponent<Text>();
        if (text == null)
        {
            Debug.LogError("Missing Text component");
            return;
        }

        List<UIVertex> stream = new List<UIVertex>();
        vh.GetUIVertexStream(stream);
        int vertexCount = vh.currentIndexCount;

        string[] splitText = text.text.Split('\n');
        Line[] lines = new Line[splitText.Length];

        for (int i = 0; i < lines.Length; i++)
        {
            if (i == 0)
            {
                // Every line but the last counts one extra character for its newline, so the next
                // line starts after it.
                lines[i] = new Line(0, splitText[i].Length + 1);
            }
            else if (i > 0 && i < lines.Length - 1)
            {
                lines[i] = new Line(lines[i - 1].EndVertexIndex + 1, splitText[i].Length + 1);
            }
            else
            {
                lines[i] = new Line(lines[i - 1].EndVertexIndex + 1, splitText[i].Length);
            }
        }
        //循环遍历要拉伸的UI控件的顶点数
        /*         
             * 0 - 1
             * |     |
             * 3 - 2
             * 一个字符需要6个顶点，组成两个三角形构成一个四边形
             * 
             * 按顺序遍历每个字符的６个顶点
        */
        foreach (Line line in lines)
        {
            for (int i = line.StartVertexIndex + 6; i <= line.EndVertexIndex; i++)
            {
                if (i < 0 || i >= stream.Count)
                {
                    continue;
                }
                UIVertex vertex = stream[i];
                // The offset grows per character: stream index 20 in a line starting at 6 is
                // character 2, so it moves by 2 × _textSpacing.
                vertex.position += new Vector3(_textSpacing * ((i - line.StartVertexIndex) / 6), 0, 0);

                stream[i] = vertex;
                // Stream slots 0, 1, 2 and 4 of a character map to quad corners 0, 1, 2 and 3;
                // slots 3 and 5 repeat corners already set. For i = 16 the quad vertex is 2 × 4 +
                // 4 − 1 = 11.
                if (i % 6 <= 2)
                {
                    vh.SetUIVertex(vertex, (i / 6) * 4 + i % 6);
                }

                if (i % 6 == 4)
                {
                    vh.SetUIVertex(vertex, (i / 6) * 4 + i % 6 - 1);
                }
            }
        }
    }
}
