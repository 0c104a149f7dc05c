/*
 * Lists the token providers registered with the parent work item's token replacer and lets the
 * user test them. Load fills the welcome label and the provider grid. Choosing a provider row
 * rebuilds the token grid, and choosing a token row shows that token in the property grid. Resolve
 * takes the selected provider and the token in the property grid and runs the replacer with a
 * context picked from the provider's context type. Termination of the parent work item closes the
 * form, and closing the form terminates that work item.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;


namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
  using Torderel.Framework.ConfigurationModel;
  using Torderel.Framework.Utility;
  using Torderel.Framework.WorkItemModel;
  using Torderel.Framework.Windows.Controls;
  using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties;

  /// <summary>
  /// Diagnostics form showing the registered token providers and their tokens.
  /// </summary>
  internal partial class TokenProvidersForm : Form
  {
    /// <summary>
    /// Source of the services this form uses; it is also passed to the property viewer dialogs.
    /// </summary>
    private readonly WorkItem parentWorkItem;
    /// <summary>
    /// Null when the services have no ITokenReplacer; the welcome text and the provider grid then
    /// show their empty states.
    /// </summary>
    private readonly ITokenReplacer tokenReplacer;

    /// <summary>
    /// Initializes a new instance of the <see cref="TokenProvidersForm"/> class.
    /// </summary>
    /// <param name="parentWorkItem">The parent work item.</param>
    public TokenProvidersForm(WorkItem parentWorkItem)
    {
      this.parentWorkItem = parentWorkItem;

      // Must run before the grid settings below, because it creates the grids and sets
      // UseDefaultColors back to true.
      this.InitializeComponent();

      // Default colors are switched off so the alternate-row and selection colors take effect;
      // they match the form background and the property grid line color set in the designer.
      this.extendedGridTokenProvides.UseDefaultColors = false;
      this.extendedGridTokenProvides.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
      this.extendedGridTokenProvides.SelectionBackColor = Color.FromArgb(165, 200, 130);

      this.extendedGridTokens.UseDefaultColors = false;
      this.extendedGridTokens.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
      this.extendedGridTokens.SelectionBackColor = Color.FromArgb(165, 200, 130);

      // Looked up once; every later use of the replacer goes through this field.
      this.tokenReplacer = this.parentWorkItem.Services.Get<ITokenReplacer>();
      
      // Pairs with TokenProviderWorkItem.OnFormClosed, which calls Terminate only while the work
      // item is not yet terminated, so shutdown started from either side does not loop.
      this.parentWorkItem.Terminated += this.OnParentWorkItemTerminated;

      // A window icon needs an icon handle, so the bitmap resource is converted through GetHicon.
      var icon = Properties.Resources.HtmlBalanceBracesHS;
      if (icon != null)
      {
        this.Icon = System.Drawing.Icon.FromHandle(icon.GetHicon());
      }
    }

    private void OnParentWorkItemTerminated(object sender, EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// The welcome label is set first, then the provider grid is filled, and its first row is
    /// selected.
    /// </summary>
    private void FormLoad(object sender, EventArgs e)
    {
      this.InitWelcomeText();
      this.InitExtendedGridTokenProviders();
    }

    private void ButtonCloseClick(object sender, EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// Shares the context-menu handler, so the link and the menu item behave the same.
    /// </summary>
    private void LinkLabelResolveTokenLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      this.ToolStripMenuItemResolveTokenClick(sender, EventArgs.Empty);
    }

    /// <summary>
    /// Needs a data row selected in the provider grid and an IToken in the property grid, and shows
    /// a separate error message for each case that is missing.
    /// </summary>
    private void ToolStripMenuItemResolveTokenClick(object sender, EventArgs e)
    {
      if (this.extendedGridTokenProvides.Selection != null && this.extendedGridTokenProvides.Selection.Rows.Count > 0 && this.extendedGridTokenProvides.Selection.Rows[0].IsDataRow)
      {
        // The hidden "Object" column holds the provider instance itself; the visible columns only
        // show its text.
        var dataRowView = (DataRowView)this.extendedGridTokenProvides.Selection.Rows[0].BindedObject;
        var tokenProvider = dataRowView.Row["Object"] as ITokenProvider;

        // The token comes from the property grid, which ExtendedGridTokensSelectionChanged fills,
        // not from the token grid selection.
        var token = this.propertyGrid.SelectedObject as IToken;
        if (token != null && tokenProvider != null)
        {
          // Context by provider type: typeof(object) or null gives a new object,
          // IConfigurationContext asks the user, and any other type leaves the context null.
          object context = null;
          if (tokenProvider.ContextType == typeof(object))
          {
            context = new object();
          }

          if (tokenProvider.ContextType == typeof(IConfigurationContext))
          {
            // Null when no configuration manager exists, the dialog is cancelled, or no context
            // key matches.
            context = this.GetConfigurationContext();
          }

          if (tokenProvider.ContextType == null)
          {
            context = new object();
          }

          var replacedText = this.tokenReplacer.ReplaceTokens(token.Pattern, context, tokenProvider);

          MessageBox.Show(this,
                          "Token successfully resolved:\n\n" + replacedText,
                          "Resolve Token",
                          MessageBoxButtons.OK,
                          MessageBoxIcon.Asterisk);
        }
        else
        {
          MessageBox.Show(this,
                          "No TokenProvider or Token selected",
                          "Resolve Token",
                          MessageBoxButtons.OK,
                          MessageBoxIcon.Hand);
        }
      }
      else
      {
        MessageBox.Show(this,
                        "No TokenProvider selected",
                        "Resolve Token",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
      }
    }

    /// <summary>
    /// Lists the keys of all configuration contexts in a selector dialog and returns the first
    /// context whose Key equals the chosen name.
    /// </summary>
    private IConfigurationContext GetConfigurationContext()
    {
      IConfigurationManager configManager = this.parentWorkItem.Services.Get<IConfigurationManager>();
      if (configManager != null)
      {
        var allConfigContexts = new List<string>();
        foreach (var configContext in configManager.ConfigurationContexts)
        {
          allConfigContexts.Add(configContext.Key);
        }

        using (var selectorForm = new SelectorForm(allConfigContexts, false))
        {
          selectorForm.Text = "Select ConfigurationContext";
          if (selectorForm.ShowDialog(this) == DialogResult.OK)
          {
            // Only the first selected item is used.
            var configName = selectorForm.SelectedItems[0];
            foreach (var context in configManager.ConfigurationContexts)
            {
              if (context.Key == configName)
              {
                return context;
              }
            }
          }
        }
      }

      return null;
    }

    /// <summary>
    /// An empty selection or a non-data row leaves the token grid unchanged.
    /// </summary>
    private void ExtendedGridTokenProvidesSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (e.Selection != null && e.Selection.Rows.Count > 0 && e.Selection.Rows[0].IsDataRow)
      {
        var dataRowView = (DataRowView)e.Selection.Rows[0].BindedObject;
        var tokenProvider = dataRowView.Row["Object"] as ITokenProvider;

        this.InitExtendedGridTokens(tokenProvider);
      }
    }

    private void ExtendedGridTokensSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (e.Selection != null && e.Selection.Rows.Count > 0 && e.Selection.Rows[0].IsDataRow)
      {
        var dataRowView = (DataRowView)e.Selection.Rows[0].BindedObject;
        var token = dataRowView.Row["Object"] as IToken;

        this.propertyGrid.SelectedObject = token;
      }
      else
      {
        // Clearing the property grid here means Resolve then reports that no token is selected.
        this.propertyGrid.SelectedObject = null;
      }
    }

    private void ViewPropertyToolStripMenuItemClick(object sender, EventArgs e)
    {
      if (this.propertyGrid.SelectedGridItem != null)
      {
        // The static flag on DiagnosticsCockpitWorkItem picks the viewer; either one opens modally
        // with the selected item's value and label and is disposed when it closes.
        if (!DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer)
        {
          using (var form = new PropertyGridForm(this.parentWorkItem, this.propertyGrid.SelectedGridItem.Value))
          {
            form.ObjectName = this.propertyGrid.SelectedGridItem.Label;
            form.ShowDialog(this);
          }
        }
        else
        {
          using (var form = new RuntimeObjectExplorerForm(this.parentWorkItem, this.propertyGrid.SelectedGridItem.Value))
          {
            form.ObjectName = this.propertyGrid.SelectedGridItem.Label;
            form.ShowDialog(this);
          }
        }
      }
      else
      {
        MessageBox.Show(this,
                        "No property grid item is selected",
                        "Show selected grid item",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
      }
    }

    private void ButtonMakeAllPropertiesBrowsableClick(object sender, EventArgs e)
    {
      if (this.propertyGrid.SelectedObject != null)
      {
        PropertyGridForm.MakeAllPropertiesBrowsable(this.propertyGrid.SelectedObject);
        // Refresh redraws the grid so properties that are now browsable appear.
        this.propertyGrid.Refresh();
      }
    }

    private void InitWelcomeText()
    {
      // The count comes from the replacer's provider collection; with 3 providers the label reads
      // "3 Token-Providers found.".
      this.labelWelcome.Text = (this.tokenReplacer != null) ? string.Format(CultureInfo.InvariantCulture, "{0} Token-Providers found.", this.tokenReplacer.TokenProviders.Count) : "No TokenReplacer found";
    }

    private void InitExtendedGridTokenProviders()
    {
      // BeginUpdate and EndUpdate enclose both branches, including the one that clears the grid.
      this.extendedGridTokenProvides.BeginUpdate();

      if (this.tokenReplacer != null)
      {
        var tokenProviders = this.tokenReplacer.TokenProviders;

        var tableTokenProvids = new DataTable();
        tableTokenProvids.Columns.Add("Key");
        tableTokenProvids.Columns.Add("ContextType");
        tableTokenProvids.Columns.Add("Object", typeof(object));

        foreach (var item in tokenProviders)
        {
          // The context type is shown as text, with the literal "null" when a provider has none.
          tableTokenProvids.Rows.Add(new object[] { item.Value.Key, (item.Value.ContextType == null) ? "null" : item.Value.ContextType.ToString(), item.Value });
        }

        var datasetTokenProviders = new DataSet();
        datasetTokenProviders.Tables.Add(tableTokenProvids);

        this.extendedGridTokenProvides.DataSource = datasetTokenProviders;
        this.extendedGridTokenProvides.AddSortedColumns(0, "Key");
        // The column holding the object is hidden; it stays in the table so selection handlers can
        // read the instance back.
        this.extendedGridTokenProvides.GetColumn(0, "Object").Visible = false;

        GridHelpers.SelectFirstGridRow(this.extendedGridTokenProvides);
      }
      else
      {
        this.extendedGridTokenProvides.DataSource = null;
      }

      this.extendedGridTokenProvides.EndUpdate();
    }


    /// <summary>
    /// Columns are Key, Pattern, IsFunction and the hidden Object; rows are sorted by Key and the
    /// first row is selected.
    /// </summary>
    private void InitExtendedGridTokens(ITokenProvider tokenProvider)
    {
      if (tokenProvider != null)
      {
        this.extendedGridTokens.BeginUpdate();

        var tokens = tokenProvider.Tokens;

        var tableTokens = new DataTable();
        tableTokens.Columns.Add("Key");
        tableTokens.Columns.Add("Pattern");
        tableTokens.Columns.Add("IsFunction", typeof(bool));
        tableTokens.Columns.Add("Object", typeof(object));

        foreach (var item in tokens)
        {
          tableTokens.Rows.Add(new object[] { item.Value.Key, item.Value.Pattern, item.Value.IsFunction, item.Value });
        }

        var datasetTokens = new DataSet();
        datasetTokens.Tables.Add(tableTokens);

        this.extendedGridTokens.DataSource = datasetTokens;
        this.extendedGridTokens.AddSortedColumns(0, "Key");
        this.extendedGridTokens.GetColumn(0, "Object").Visible = false;

        GridHelpers.SelectFirstGridRow(this.extendedGridTokens);

        this.extendedGridTokens.EndUpdate();
      }
      else
      {
        // A null provider clears the grid; this branch runs outside BeginUpdate and EndUpdate.
        this.extendedGridTokens.DataSource = null;
      }
    }
  }
}
