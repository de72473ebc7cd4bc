using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ComponentParts;
using MenuRole.BLL;
using MenuRole.Class;
using MenuRole.Forms;
using MenuRole.Menu;
using MenuRole.Model;
using Xunit;

namespace Tests.MenuRole
{
    [Collection("Db")]
    public class MenuRoleTests
    {
        static readonly string menuXml = MenuCommon.xmlFilePathMenu.Replace('\\', Path.DirectorySeparatorChar);

        [Fact]
        public void MenuEditorSavesAnEditedWpfWindowEntryAndTheShellLeavesItOutWhenDisabled()
        {
            string saved = File.ReadAllText(menuXml);
            try
            {
                var editor = new frm_Menu();
                editor.Show();
                var tree = Dialogs.Get<TreeListView>(editor, "menuTree");
                var item = tree.Items.Cast<TreeListViewItemModel>().SelectMany(Flatten).Single(i => i.MenuNo == "MI0506");
                Dialogs.Set(editor, "selectTreeItem", item);
                var messages = Dialogs.Run(() => Dialogs.Call(editor, "menuEdit_Click", null, EventArgs.Empty), dialog =>
                {
                    Dialogs.Get<TextBox>(dialog, "txtMenuText").Text = "手动放液2";
                    Dialogs.Get<CheckBox>(dialog, "ckbIsValid").Checked = false;
                    Dialogs.Call(dialog, "btnSave_Click", null, EventArgs.Empty);
                });
                editor.Close();
                Assert.Empty(messages);
                var entry = new MenuCommon().GetAllMenus().SelectMany(FlattenMenu).Single(m => m.MenuNo == "MI0506");
                Assert.Equal("手动放液2", entry.MenuText);
                Assert.Equal(MenuType.Window, entry.Type);
                Assert.DoesNotContain(new MenuCommon().GetMenus().SelectMany(FlattenMenu), m => m.MenuNo == "MI0506");
            }
            finally { File.WriteAllText(menuXml, saved); }
        }

        [Fact]
        public void LanguageMenuSetsTheLanguageOfItsWordCode()
        {
            var cfg = new Dictionary<string, string> { { "Language", "zh-CN" } };
            string called = null;
            new MultilingualSettingsParts(cfg, args => called = (string)args[0]).Action("MI050203");
            Assert.Equal("en-US", cfg["Language"]);
            Assert.Equal("MultilingualSettings", called);
        }

        [Fact]
        public void ExitHandsExitToTheShell()
        {
            string called = null;
            new SignOutParts(args => called = (string)args[0]).Action("Exit");   // as 001's shell calls it
            Assert.Equal("Exit", called);
        }

        [Fact]
        public void LogCleaningDeletesOldFilesAndEmptyFoldersButKeepsTheLogRoot()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory + "LogsClean";
            string old = Path.Combine(root, "2026-01", "old.log");
            Directory.CreateDirectory(Path.GetDirectoryName(old));
            File.WriteAllText(old, "x");
            File.SetLastWriteTime(old, DateTime.Now.AddDays(-40));
            new global::MenuRole.Config.ConfigSetting().ClearLogs(new Dictionary<string, string> { { "Log", "30,LogsClean" } });
            Assert.False(Directory.Exists(Path.GetDirectoryName(old)));
            Assert.True(Directory.Exists(root));
            Directory.Delete(root, true);
        }

        static IEnumerable<TreeListViewItemModel> Flatten(TreeListViewItemModel i) =>
            new[] { i }.Concat(i.Items.Cast<TreeListViewItemModel>().SelectMany(Flatten));

        static IEnumerable<MenuParamModel> FlattenMenu(MenuParamModel m) =>
            new[] { m }.Concat((m.menuParamModels ?? new List<MenuParamModel>()).SelectMany(FlattenMenu));
    }
}
