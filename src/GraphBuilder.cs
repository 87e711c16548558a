/*
 * Draws line charts pixel by pixel into a Texture2D and shows it as the sprite of the attached UI
 * Image. Clear must run first. It makes a white texture the size of the Image's rect, draws the X
 * axis with ticks and labels, and records the pixels per X unit and the first X value. Each
 * DrawCurve call then plots one series onto that same texture and rebuilds the sprite. The first
 * two non-zero series also each get their own Y axis, one on the left and one on the right.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GraphBuilder : MonoBehaviour {
	/// <summary>
	/// Holds a copy of one series with its smallest and largest values. DrawCurve scales by max and
	/// skips the series when min and max are both zero.
	/// </summary>
	public class Curve {
		public float min;
		public float max;
		public List<float> points = new List<float>();

		/// <summary>
		/// Returns null for an empty list, so callers must check for it. min and max start at the
		/// first element, so all-negative data keeps a negative max. For example, {3, 7, 2} gives
		/// min 2 and max 7.
		/// </summary>
		public static Curve CreateCurve(List<float> dataList) {
			if ( dataList.Count == 0 ) {
				return null;
			}
			Curve curve = new Curve();
			curve.min = dataList[0];
			curve.max = dataList[0];
			for (int i = 0; i < dataList.Count; i++) {
				curve.points.Add(dataList[i]);
				curve.min = Mathf.Min(curve.min, dataList[i]);
				curve.max = Mathf.Max(curve.max, dataList[i]);
			}
			return curve;
		}
	}

	/// <summary>
	/// Horizontal pixels per X unit, set by Clear from the graph width divided by dimX.
	/// </summary>
	private float _pixPerDimX = 0f;
	private float _pixPerDimY1 = 0f;
	private float _pixPerDimY2 = 0f;
	/// <summary>
	/// First X value of the axis. DrawCurve subtracts it from a curve's own start to shift that
	/// curve to the right.
	/// </summary>
	private int _startAxisX = 0;
	/// <summary>
	/// Max of the series that owns the left axis (drawn first) and the right axis (drawn second).
	/// Later series are scaled against these two values.
	/// </summary>
	private float _maxAxisYLeft = 0f;
	private float _maxAxisYRight = 0f;
	/// <summary>
	/// Number of Y axes drawn since the last Clear, from 0 to 2.
	/// </summary>
	private int _axisCountY = 0;
	private List<Curve> _curves = new List<Curve>();
	private Texture2D _texture;

	/// <summary>
	/// Plot margins in pixels: startCLX on each side, startCLY below the X axis, and deadZone above
	/// the top of the Y axes.
	/// </summary>
	private int startCLX = 40;
	private int startCLY = 100;
	private int deadZone = 90;

	/// <summary>
	/// Digit strip assigned in the Inspector, holding ten equal-width glyphs in order from '0' to
	/// '9'.
	/// </summary>
	public Texture2D _fontTex;

	// Use this for initialization
	void Start () {
		
	}

	public void BackToBot() {
		SceneManager.LoadScene("Bot");
	}

	/// <summary>
	/// Resets the recorded curves and axes and draws an empty chart of dimX units, with tick i
	/// labelled startAxisX + i. bigMarkerX is an eighth of dimX but at least 1; for example, dimX
	/// 40 gives 5, so ticks 5, 10, ..., 40 are big. With dimX 0 only the bare axis line is drawn.
	/// </summary>
	public void Clear(int dimX, int startAxisX) {
		_curves.Clear();
		_axisCountY = 0;
		_startAxisX = startAxisX;
		Image image = GetComponent<Image>();
		int width = (int)image.rectTransform.rect.width;
		int height = (int)image.rectTransform.rect.height;
		// The texture and sprite of the last Clear (and of DrawCurve since) are released.
		if (_texture != null) {
			Destroy(image.sprite);
			Destroy(_texture);
		}
		Texture2D texture = new Texture2D(width, height);
		_texture = texture;
		FillQuad(texture, Color.white, 0, 0, texture.width, texture.height);
		_pixPerDimX = (float)GetGraphWidth() / dimX;
		int   bigMarkerX = Mathf.Max(dimX / 8, 1);
		DrawCoordLines(texture, dimX, _pixPerDimX, bigMarkerX, _startAxisX);
		// Apply uploads the SetPixel edits before the sprite is built over the texture.
		texture.Apply();
		image.sprite = Sprite.Create(texture, new Rect(Vector2.zero, new Vector2(texture.width, texture.height)), new Vector2(0.5f, 0.5f));
	}

	/// <summary>
	/// Point i of the series lands on the tick labelled startAxisX + i + 1. For example, with
	/// _startAxisX 10 and startAxisX 12, offsetFromStart is 2 and point 0 sits on tick 3, which is
	/// labelled 13.
	/// </summary>
	public void DrawCurve(Color color, List<float> dataList, int startAxisX = 1) {
		Curve curve = Curve.CreateCurve(dataList);
		// An empty series has no curve and is neither recorded nor drawn.
		if (curve == null) {
			return;
		}
		// The curve is recorded even when all its values are zero, but such a curve is not drawn.
		_curves.Add(curve);
		if (curve.min == curve.max && curve.min == 0) {
			return;
		}
		bool isShowMarkerMax = false;
		float max = curve.max;
		// Dividing by the series max makes its peak reach the full graph height.
		float koeffMax = 1f / max;
		Image image = GetComponent<Image>();
		Texture2D destinationTex = image.sprite.texture;
		// Each axis gets a big tick every fifth of max, clamped to 1..1000; for example, max 47
		// gives a big tick every 9.
		if ( _axisCountY < 2 ) {
			if ( _axisCountY == 0 ) {
				_maxAxisYLeft = max;
			} else {
				_maxAxisYRight = max;
			}
			DrawAxisY(destinationTex, color, (int)max, Mathf.Clamp((int)(max/5f), 1, 1000), _axisCountY == 0);
			_axisCountY++;
		} else {
			// From the third series on, no axis is drawn. A series whose max is at or below the
			// smaller axis max is scaled to that smaller max. One whose max lies between the two
			// axis maxes is scaled to the larger one. For example, with axes at 10 and 50, a
			// series peaking at 30 rises to 0.6 of the height. These series get a numeric label at
			// their peak.
			float minAxisYM = Mathf.Min(_maxAxisYLeft, _maxAxisYRight);
			float maxAxisYM = Mathf.Max(_maxAxisYLeft, _maxAxisYRight);
			if ( max > maxAxisYM ) {
			} else if ( max <= minAxisYM ) {
				koeffMax = 1f / minAxisYM;
			} else {
				koeffMax = 1f / Mathf.Max(_maxAxisYLeft, _maxAxisYRight);
			}
			isShowMarkerMax = true;
		}

		int offsetFromStart = startAxisX - _startAxisX;
		int prevX = 0, prevY = 0;
		for ( int i = 0; i < dataList.Count; i++ ) {
			float val = dataList[i] * koeffMax;
			int x = startCLX + (int)((i + offsetFromStart + 1) * _pixPerDimX);
			// Y grows upward from startCLY because SetPixel coordinates start at the bottom-left
			// of the texture.
			int y = startCLY + (int)(val * GetGraphHeight());
			if ( i > 0 ) {
				DrawLine(destinationTex, color, prevX, prevY, x, y);
			}
			prevX = x;
			prevY = y;
			// Every point equal to max gets a 6x6 square. Only the first such point also gets its
			// rounded value printed above it.
			if ( dataList[i] == max ) {
				if (isShowMarkerMax) {
					isShowMarkerMax = false;
					DrawNumber(destinationTex, color, Mathf.RoundToInt(dataList[i]).ToString(), x, y+5, 0, 1);
				}
				FillQuad(destinationTex, color, x-3, y-3, x+3, y+3);
			}
		}
		destinationTex.Apply();
		// Only the sprite is replaced; the texture is reused, so earlier curves stay visible.
		Destroy(image.sprite);
		image.sprite = Sprite.Create(destinationTex, new Rect(Vector2.zero, new Vector2(destinationTex.width, destinationTex.height)), new Vector2(0.5f, 0.5f));
	}

	/// <summary>
	/// Draws ticks 4 px above and below the axis for big ticks and 2 px for the rest. Labels go
	/// below tick 1 and below each big tick.
	/// </summary>
	void DrawCoordLines(Texture2D tex, int dimX, float pixPerDimX, int bigMarkerX, int startAxisX) {
		int x1, y1, y2;
		DrawLine(tex, Color.black, startCLX, startCLY, tex.width - startCLX, startCLY);
		for (int i = 1; i <= dimX; i++) {
			x1 = startCLX + (int)(i * pixPerDimX);
			y1 = startCLY - (i % bigMarkerX == 0 ? 4 : 2);
			y2 = startCLY + (i % bigMarkerX == 0 ? 4 : 2);
			DrawLine(tex, Color.black, x1, y1, x1, y2);
			if ( i % bigMarkerX == 0 || i == 1 ) {
				DrawNumber(tex, Color.black, (startAxisX + i).ToString(), x1, y2 - 10, 0, -1);
			}
		}
	}


	/// <summary>
	/// Draws the axis from startCLY up to deadZone below the top, with ticks for 1..dimY. Labels at
	/// multiples of bigMarkerY sit left of a left axis or right of a right axis. dimY is the
	/// truncated series max, so a max below 1 draws no ticks.
	/// </summary>
	void DrawAxisY(Texture2D tex, Color color, int dimY, int bigMarkerY, bool left) {
		float pixPer = (float)GetGraphHeight() / dimY;
		int x1 = left ? startCLX : tex.width - startCLX;
		int x2, y1;
		DrawLine(tex, color, x1, startCLY, x1, tex.height - deadZone);
		for (int i = 1; i <= dimY; i++) {
			y1 = startCLY + (int)(i * pixPer);
			x2 = x1 - (i % bigMarkerY == 0 ? 4 : 1);
			int x3 = x1 + (i % bigMarkerY == 0 ? 4 : 1);
			DrawLine(tex, color, x2, y1, x3, y1);
			if ( i % bigMarkerY == 0 ) {
				DrawNumber(tex, color, (i).ToString(), (x3 + (left ? -10 : 5)), y1, left ? -1 : 1, 0);
			}
		}
	}


	/// <summary>
	/// alignX and alignY of 0, 1 and -1 centre the text on the point, start it there, or end it
	/// there. Each character copies the glyph at column (ch - '0') * width, so only digits map into
	/// the strip. For example, '7' in a 100 px strip copies columns 70..79.
	/// </summary>
	void DrawNumber(Texture2D tex, Color color, string text, int x, int y, int alignX = 0, int alignY = 0) {
		int width = _fontTex.width / 10;
		int height = _fontTex.height;
		int offsetX = 0;
		int offsetY = 0;
		switch( alignX ) {
			case 0: { offsetX = -(width * text.Length) / 2; break; }
			case 1: { offsetX = 0; break; }
			case -1: { offsetX = -(width * text.Length); break; }
		}
		switch (alignY) {
			case 0: { offsetY = -_fontTex.height / 2; break; }
			case 1: { offsetY = 0; break; }
			case -1: { offsetY = -_fontTex.height; break; }
		}

		for (int i = 0; i < text.Length; i++) {
			char ch = text[i];
			int index = width * (ch - 48);
			CopyPixels(_fontTex, index, 0, index + width, height, tex, offsetX + x + i * width, offsetY + y, color);
		}
	}

	/// <summary>
	/// Plot width is the rect width minus the margin on both sides.
	/// </summary>
	int GetGraphWidth() {
		Image image = GetComponent<Image>();
		return (int)image.rectTransform.rect.width - startCLX * 2;
	}

	/// <summary>
	/// Plot height is the rect height minus deadZone above and startCLY below.
	/// </summary>
	int GetGraphHeight() {
		Image image = GetComponent<Image>();
		return (int)image.rectTransform.rect.height - deadZone - startCLY;
	}

	/// <summary>
	/// Integer Bresenham stepping along the longer axis plots max(dx, dy) + 1 pixels. Each step
	/// adds twice the minor delta to the error term and moves along the minor axis when the term
	/// turns positive. For example, (0,0) to (4,2) plots (0,0), (1,0), (2,1), (3,1) and (4,2).
	/// </summary>
	void DrawLine(Texture2D tex, Color col, int x1, int y1, int x2, int y2) {
		int signOne = (x2 - x1) >= 0 ? 1 : -1;
		int signTwo = (y2 - y1) >= 0 ? 1 : -1;
		int dx = Mathf.Abs(x2 - x1);
		int dy = Mathf.Abs(y2 - y1);

		int Xb = 0;
		int Yb = 0;
		int pb = 0;

		int Xe = 0;
		int Ye = 0;
		int pe = 0;

		int MaxXmY = Mathf.Max(dx, dy);
		if (MaxXmY == 0) {
			tex.SetPixel(x1, y1, col);
		}
		if (dy <= dx) {

			Xb = x1;
			Yb = y1;
			pb = -dx;

			MaxXmY++;
			while (MaxXmY-- != 0) {        
				tex.SetPixel(Xb, Yb, col);

				Xb += signOne;
				pb += 2 * dy;
				if (pb > 0) {
					pb -= 2 * dx;
					Yb += signTwo;
				}

			}
		} else {
			Xe = x1;
			Ye = y1;
			pe = -dy;
			MaxXmY++;
			while (MaxXmY-- != 0) {        
				tex.SetPixel(Xe, Ye, col);

				Ye += signTwo;
				pe += 2 * dx;
				if (pe > 0) {
					pe -= 2 * dy;
					Xe += signOne;
				}

			}
		}
	}

	/// <summary>
	/// End bounds are exclusive, so an empty or inverted range draws nothing.
	/// </summary>
	void FillQuad(Texture2D tex, Color col, int x1, int y1, int x2, int y2) {
		for ( int xx = x1; xx < x2; xx++ ) {
			for ( int yy = y1; yy < y2; yy++ ) {
				tex.SetPixel(xx, yy, col);
			}
		}
	}

	/// <summary>
	/// Tints each source pixel by col and blends its RGB over dst by the tinted alpha; the
	/// destination alpha is kept. For example, a white glyph pixel with alpha 0.5 drawn in red over
	/// white gives (1, 0.5, 0.5).
	/// </summary>
	void CopyPixels( Texture2D src, 
					int x1, int y1, int x2, int y2,
					Texture2D dst,
					int dstX, int dstY,
					Color col) { 
		int w = x2 - x1, h = y2 - y1;
		for ( int xx = 0; xx < w; xx++ ) { 
			for ( int yy = 0; yy < h; yy++ ) { 
				Color sP = src.GetPixel(x1 + xx, y1 + yy) * col;
				Color dP = dst.GetPixel(dstX + xx, dstY + yy);
				dP.r = Mathf.Lerp(dP.r, sP.r, sP.a);
				dP.g = Mathf.Lerp(dP.g, sP.g, sP.a);
				dP.b = Mathf.Lerp(dP.b, sP.b, sP.a);
				dst.SetPixel(dstX + xx, dstY + yy, dP); 
			} 
		} 
	}
}
