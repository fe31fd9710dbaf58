using System;
using System.Threading.Tasks;
using Jalvelix.Models;
using Jalvelix.UoW;
using Jalvelix.IContracts;
using System.Linq;
using System.Collections.Generic;
using Jalvelix.EF.Models;

namespace Jalvelix.Agents
{
    public class ThemeAgent : AgentBase, IThemeAgent
    {
        public ThemeAgent() : base()
        {
        }

        public Task Initialize()
        {
            return Task(async user =>
            {
                var defaultTheme= await Connection.Themes.GetAsync(Guid.Parse("c8a46d68-9a96-40e2-adc2-3f7d3c4f4ebe"));
                if(defaultTheme == null)
                {
                    await Connection.Themes.InsertAsync(new EF.Models.AppTheme
                    {
                        ItemId=Guid.Parse("c8a46d68-9a96-40e2-adc2-3f7d3c4f4ebe"),
                        Id= Guid.Parse("c8a46d68-9a96-40e2-adc2-3f7d3c4f4ebe"),
                        Name="Default",
                        Description="",
                        ItemType=99,
                        Color1="#0ea0ff",
                        Color2="#005d5d",
                        Color3="#fa8c16",
                        Color4="#262626",
                        Color5="#f0f0f0",
                        LastModified=DateTimeOffset.Now,
                        BackgroundImage= "images/jalvelix.pro.jpg"
                    }
                    );
                }
                await Connection.Themes.AuditTheme(theme: defaultTheme ?? new AppTheme { Id= Guid.Parse("c8a46d68-9a96-40e2-adc2-3f7d3c4f4ebe") });

             }, AcceptableExceptions.All);
        }

        public async Task<AppTheme> SwitchTheme(AppTheme theme)
        {
            return await Task<AppTheme>(async user =>
            {
                var appTheme=  await Connection.Themes.GetAsync(theme.Id);

                if(appTheme!=null)
                {
                    var themeService = (IThemeService)Container.PlatformContainer.Resolve(typeof(IThemeService));

                    await themeService.SwitchTheme(appTheme);
                }

                return appTheme;
            });
        }
        public async Task<AppTheme> SwitchTheme(Guid id)
        {
            return await Task<AppTheme>(async user =>
            {
                var appTheme = await Connection.Themes.GetAsync(Guid.Parse("c8a46d68-9a96-40e2-adc2-3f7d3c4f4ebe"));

                if (appTheme != null)
                {
                    var themeService = (IThemeService)Container.PlatformContainer.Resolve(typeof(IThemeService));

                    await themeService.SwitchTheme(appTheme);
                }

                return appTheme;
            });
        }
        public Task<IEnumerable<AppTheme>> GetThemes()
        {
            return Task<IEnumerable<AppTheme>>(async user =>
            { 
                return await Connection.Themes.GetAll();
            });
        }

        public Task Save(AppTheme theme)
        {
            return Task(async user =>
            {
                var result = await Connection.Themes.UpdateStyleAsync(theme);
                
             }, AcceptableExceptions.None);
        }

        public async Task<int> SaveBarIcon(Guid id,byte[] image)
        {
            return await Connection.Themes.SaveBarIconAsync(id,image);
        }
    }
}
