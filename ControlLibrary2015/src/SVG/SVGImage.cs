using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using Svg;

namespace ControlLibrary2015.SVG
{
	/// <summary>
	/// An SVG icon: <see cref="SVGPath"/> names an embedded resource (its manifest name, in any loaded assembly) or a file;
	/// it is drawn at <see cref="ImageSize"/>, in <see cref="FillColor"/> when one is given.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class SVGImage
	{
		private string _svgPath;
		private Size _imageSize = new Size(16, 16);
		private Color _fillColor = Color.Empty;
		private Image _image;

		public event EventHandler Changed;

		public string SVGPath
		{
			get { return _svgPath; }
			set { _svgPath = value; OnChanged(); }
		}

		public Size ImageSize
		{
			get { return _imageSize; }
			set { _imageSize = value; OnChanged(); }
		}

		public Color FillColor
		{
			get { return _fillColor; }
			set { _fillColor = value; OnChanged(); }
		}

		/// <summary>The icon drawn at <see cref="ImageSize"/>; null when there is no path or it can't be read.</summary>
		[Browsable(false)]
		public Image Image
		{
			get { return _image ?? (_image = GetImage(_imageSize.Width, _imageSize.Height)); }
		}

		public bool IsEmpty
		{
			get { return string.IsNullOrEmpty(_svgPath); }
		}

		private void OnChanged()
		{
			_image?.Dispose();
			_image = null;
			Changed?.Invoke(this, EventArgs.Empty);
		}

		public Image GetImage(int width, int height)
		{
			if (IsEmpty || width <= 0 || height <= 0)
				return null;
			try
			{
				var document = Open(_svgPath);
				if (document == null)
					return null;
				if (!_fillColor.IsEmpty)
					Colour(document, new SvgColourServer(_fillColor));
				return document.Draw(width, height);
			}
			catch (Exception)
			{
				return null;
			}
		}

		private static void Colour(SvgElement element, SvgColourServer fill)
		{
			if (element is SvgVisualElement visual && visual.Fill != SvgPaintServer.None)
				visual.Fill = fill;
			foreach (var child in element.Children)
				Colour(child, fill);
		}

		private static SvgDocument Open(string path)
		{
			if (File.Exists(path))
				return SvgDocument.Open<SvgDocument>(path);
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
			{
				string[] names;
				try { names = assembly.GetManifestResourceNames(); }
				catch (Exception) { continue; }
				var name = names.FirstOrDefault(n => string.Equals(n, path, StringComparison.OrdinalIgnoreCase));
				if (name == null)
					continue;
				using (var stream = assembly.GetManifestResourceStream(name))
					return SvgDocument.Open<SvgDocument>(stream);
			}
			return null;
		}

		public override string ToString()
		{
			return _svgPath ?? "";
		}
	}
}
